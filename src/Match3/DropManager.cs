using System;
using DG.Tweening;
using UnityEngine;

namespace Match3
{
    /// <summary>
    /// Creates drop models on squares and their views in the squares' containers.
    /// </summary>
    public class DropManager : MonoBehaviour
    {
        /// <summary>
        /// Rolls tried for a random colour that does not complete a line of three.
        /// </summary>
        private const int MaxColourRolls = 10;

        public static DropManager Instance;

        public GameObject dropPrefab;
        /// <summary>
        /// Icons of the collectables flying to the goal panel.
        /// </summary>
        public Sprite iceCreamTweenSprite, iceCreamSpecialTweenSprite, almondTweenSprite;

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Puts a drop on the square, making its container if needed. RandomColor is drawn from the
        /// level's drop set; with preventMatch the draw avoids a colour that would line up three
        /// with the two squares to the left or the two below.
        /// </summary>
        public void CreateDropModel(SquareModel square, DropType dropType, bool preventMatch)
        {
            if (dropType == DropType.RandomColor)
            {
                DropSetModel dropSetModel = ServiceProvider.Instance.LevelManager.currentDropSetModel;
                dropType = dropSetModel.GetRandomDropType();
                for (int i = 0; preventMatch && i < MaxColourRolls && CompletesLine(square.pos, dropType); i++)
                {
                    dropType = dropSetModel.GetRandomDropType();
                }
            }

            if (square.IsEmpty())
            {
                ContainerManager.Instance.CreateContainerModel(square);
            }
            square.container.drop = new DropModel(dropType);
            LimitManager.Instance.AddToCounter(square, dropType);
        }

        /// <summary>
        /// Spawns the views of every drop of the level.
        /// </summary>
        public void InitLevel(LevelModel levelModel)
        {
            foreach (SquareModel square in levelModel.squares.Values)
            {
                if (square.HasDrop())
                {
                    ContainerManager.Instance.CreateContainerObjFromModel(square);
                    CreateDropView(square);
                }
            }
        }

        /// <summary>
        /// Puts a power-up on the square with its view; onCreate runs at once, onComplete when the
        /// view has grown in (at once without animation).
        /// </summary>
        public void CreatePowerUp(SquarePosition position, DropType dropType, bool animate, Action onCreate, Action onComplete)
        {
            SquareModel square = position.squareModel;
            if (square.IsEmpty())
            {
                ContainerManager.Instance.CreateContainer(square);
            }
            square.container.drop = new DropModel(dropType);
            DropController dropController = CreateDropView(square);
            onCreate();

            if (animate)
            {
                dropController.transform.localScale = Vector3.zero;
                dropController.transform.DOScale(1f, 0.3f).OnComplete(() => onComplete());
            }
            else
            {
                onComplete();
            }
        }

        /// <summary>
        /// Collects the drop on the square: a colour counts toward its goal, the view goes back to
        /// the pool, and a container left with nothing on it is removed.
        /// </summary>
        public void DestroyDrop(SquarePosition position)
        {
            SquareModel square = position.squareModel;
            if (!square.HasDrop())
            {
                return;
            }

            DropType dropType = square.container.drop.type;
            TargetType targetType = (TargetType) dropType;
            if (dropType >= DropType.Color1 && dropType <= DropType.Color6 && TargetManager.Instance.CanAdd(targetType))
            {
                TargetManager.Instance.CommitTarget(targetType, 1);
            }
            LimitManager.Instance.DeleteFromCounter(dropType);

            ContainerController containerController = ContainerManager.Instance.GetContainerController(square);
            if (containerController.dropController != null)
            {
                TrashMan.despawn(containerController.dropController.gameObject);
                containerController.dropController = null;
            }
            square.container.drop = null;
            if (!square.HasObstacle())
            {
                ContainerManager.Instance.DestroyContainerOf(ContainerManager.Instance.RemoveContainerAt(square));
            }
        }

        /// <summary>
        /// Moves a drop with its view into an empty square below it.
        /// </summary>
        public void MoveDrop(SquarePosition from, SquarePosition to)
        {
            SquareModel fromSquare = from.squareModel;
            SquareModel toSquare = to.squareModel;
            if (toSquare.IsEmpty())
            {
                ContainerManager.Instance.CreateContainer(toSquare);
            }

            ContainerController fromController = ContainerManager.Instance.GetContainerController(fromSquare);
            ContainerController toController = ContainerManager.Instance.GetContainerController(toSquare);
            toSquare.container.drop = fromSquare.container.drop;
            fromSquare.container.drop = null;
            toController.dropController = fromController.dropController;
            fromController.dropController = null;
            toController.dropController.transform.SetParent(toController.contentRoot);
            toController.dropController.transform.localPosition = Vector3.zero;
            toController.containerView.UpdateView();
            if (!fromSquare.HasObstacle())
            {
                ContainerManager.Instance.DestroyContainerOf(ContainerManager.Instance.RemoveContainerAt(fromSquare));
            }
        }

        /// <summary>
        /// Puts a new drop with its view on an empty square.
        /// </summary>
        public void SpawnDrop(SquareModel square, DropType dropType)
        {
            CreateDropModel(square, dropType, false);
            ContainerManager.Instance.CreateContainerObjFromModel(square);
            CreateDropView(square);
        }

        /// <summary>
        /// Cookies are collected by bringing them to an exit square.
        /// </summary>
        public bool IsCookie(DropType dropType)
        {
            return dropType == DropType.CookieAnimal1;
        }

        private DropController CreateDropView(SquareModel square)
        {
            ContainerController containerController = ContainerManager.Instance.GetContainerController(square);
            GameObject dropObject = TrashMan.spawn(dropPrefab, Vector3.zero, Quaternion.identity);
            dropObject.transform.SetParent(containerController.contentRoot);
            dropObject.transform.localPosition = Vector3.zero;
            dropObject.transform.localScale = Vector3.one;
            DropController dropController = dropObject.GetComponent<DropController>();
            dropController.SetModel(square.container.drop);
            containerController.dropController = dropController;
            containerController.containerView.UpdateView();
            return dropController;
        }

        private bool CompletesLine(SquarePosition position, DropType dropType)
        {
            return HasDropOf(position + SquarePosition.Left, dropType) && HasDropOf(position + SquarePosition.Left * 2, dropType) ||
                   HasDropOf(position + SquarePosition.Down, dropType) && HasDropOf(position + SquarePosition.Down * 2, dropType);
        }

        private static bool HasDropOf(SquarePosition position, DropType dropType)
        {
            return position.squareModel != null && position.squareModel.HasDrop() && position.squareModel.container.drop.type == dropType;
        }
    }
}
