using System;
using com.calnero.localization.ui;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One task of the to-do list: what it asks, its cost in stars and the button that does it.
/// </summary>
public class TaskItem : MonoBehaviour
{
    [SerializeField] private LocalizedLabelUI DescriptionLabel;
    [SerializeField] private TextMeshProUGUI CostText;
    [SerializeField] private Button Button;

    public void Init(string description, int cost, Action onClick)
    {
        DescriptionLabel.SetLocalizationTextKey(description);
        CostText.text = cost.ToString();
        Button.onClick.AddListener(() => onClick());
    }
}
