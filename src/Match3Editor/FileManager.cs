using FluxCore.DeviceTools;
using FluxCore;
using Match3;
using Match3.VisualScripting.Evaluators.FloatCompareEvaluators;
using Match3.VisualScripting.Evaluators.IntCompareEvaluators;
using Match3.VisualScripting.Conditions;
using Newtonsoft.Json;
using UnityEngine;
using Match3.VisualScripting.Variables;

namespace Match3Editor
{
    /// <summary>
    /// Empty MonoBehaviour in the Match3Editor namespace.
    /// </summary>
    public class FileManager : MonoBehaviour
    {
    }
}
