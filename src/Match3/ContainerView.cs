using UnityEngine;

namespace Match3
{
    /// <summary>
    /// Shows a container's drop only while no obstacle on top hides it.
    /// </summary>
    public class ContainerView : MonoBehaviour
    {
        [System.NonSerialized] public ContainerController controller;

        public void UpdateView()
        {
            if (controller.dropController == null)
            {
                return;
            }

            ObstacleModel top = controller.model.GetPriorObstacle();
            controller.dropController.gameObject.SetActive(top == null || top.allowMatch);
        }
    }
}
