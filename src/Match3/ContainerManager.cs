using System.Collections.Generic;
using UnityEngine;

namespace Match3
{
    /// <summary>
    /// Creates square containers and their views and keeps the views by container id, so a
    /// container detached from its square can still be destroyed later.
    /// </summary>
    public class ContainerManager : MonoBehaviour
    {
        public static ContainerManager Instance;

        public Transform containersRoot;
        public GameObject containerPrefab;

        private readonly Dictionary<int, ContainerController> controllers = new Dictionary<int, ContainerController>();

        void Awake()
        {
            Instance = this;
        }

        public void CreateContainerModel(SquareModel square)
        {
            square.container = new ContainerModel();
        }

        /// <summary>
        /// Model and view of a new, empty container on the square.
        /// </summary>
        public void CreateContainer(SquareModel square)
        {
            CreateContainerModel(square);
            CreateContainerObjFromModel(square);
        }

        /// <summary>
        /// Spawns the view of the square's container unless it already has one.
        /// </summary>
        public void CreateContainerObjFromModel(SquareModel square)
        {
            if (controllers.ContainsKey(square.container.id))
            {
                return;
            }

            GameObject containerObject = TrashMan.spawn(containerPrefab, BoardManager.Instance.SquarePositionToRealGlobalPosition(square.pos), Quaternion.identity);
            containerObject.transform.SetParent(containersRoot);
            ContainerController controller = containerObject.GetComponent<ContainerController>();
            controller.Init(square.container);
            controllers.Add(square.container.id, controller);
        }

        public bool HasContainerAt(SquarePosition position)
        {
            return !position.squareModel.IsEmpty();
        }

        public ContainerController GetContainerController(SquarePosition position)
        {
            return GetContainerController(position.squareModel);
        }

        public ContainerController GetContainerController(SquareModel square)
        {
            return controllers[square.container.id];
        }

        public Transform GetContainerContentRoot(SquareModel square)
        {
            return GetContainerController(square).contentRoot;
        }

        /// <summary>
        /// Detaches the container from the square and returns its id; its view stays until
        /// DestroyContainerOf.
        /// </summary>
        public int RemoveContainerAt(SquareModel square)
        {
            int id = square.container.id;
            square.container = null;
            return id;
        }

        /// <summary>
        /// Returns the container's view, with its drop and obstacle views, to the pool. Unknown
        /// ids are ignored.
        /// </summary>
        public void DestroyContainerOf(int id)
        {
            ContainerController controller;
            if (controllers.TryGetValue(id, out controller))
            {
                controllers.Remove(id);
                controller.Despawn();
            }
        }

        public void Clear()
        {
            foreach (ContainerController controller in controllers.Values)
            {
                controller.Despawn();
            }
            controllers.Clear();
        }
    }
}
