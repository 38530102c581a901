/*
 * Creates, weakens and removes the obstacles stacked on board squares, and keeps their pooled
 * views in step with the models. Each obstacle model lives in its square's container. Its view is
 * an ObstacleController spawned through TrashMan and registered in the container controller's
 * obstacleControllers dictionary, keyed by that model. A hit goes through
 * DecreaseObstacleDurability on the square's top obstacle: the last point of durability starts
 * removal, and any other hit swaps in a model of the decreased type. That swap keeps the same
 * controller, which ReplaceObstacle re-keys. Honey, jam and garland views also refresh their
 * border controllers.
 */
using UnityEngine;

namespace Match3 {
    public class ObstacleManager : MonoBehaviour {

        /// <summary>
        /// Set in Awake; the last instance to awake is the one other code reaches.
        /// </summary>
        public static ObstacleManager Instance;

        public Transform staticObstaclesRoot;

        public HoneyBordersController honeyBordersController;

        public JamBordersController jamBordersController;

        public GarlandBorderController garlandBorderController;

        public GameObject boxObstaclePrefab;
        public GameObject boxPowerUpObstaclePrefab;
        public GameObject blackBoxObstaclePrefab;
        public GameObject chainObstaclePrefab;
        public GameObject barrelObstaclePrefab;
        public GameObject stoneObstaclePrefab;
        public GameObject candleObstaclePrefab;
        public GameObject coconutObstaclePrefab;
        public GameObject icecubeObstaclePrefab;
        public GameObject breadsterDoubleObstaclePrefab;
        public GameObject breadsterSingleObstaclePrefab;

        public GameObject honeyObstaclePrefab;

        public GameObject iceCreamObstaclePrefab;
        public GameObject jamObstaclePrefab;
        public GameObject garlandObstaclePrefab;
        public GameObject bowlObstaclePrefab;
        public GameObject blockPlaceholderPrefab;

        void Awake() {
            Instance = this;
        }

        /// <summary>
        /// Visits every square of the level. CreateObstacleObjectsFromModel skips squares without
        /// an obstacle, so this only builds views for models already placed on the squares.
        /// </summary>
        public void InitLevel(LevelModel levelModel) {
            foreach(SquareModel squareModel in levelModel.squares.Values) {
                CreateObstacleObjectsFromModel(squareModel.pos);
            }
        }

        [System.Obsolete("This property is obsolete. Use it only for debug.")]
        public void CreateObstacle(SquarePosition position, ObstacleType obstacleType) {
            if(obstacleType != ObstacleType.None) {
                // Model first, then the view of the new model only (it is the square's top
                // obstacle): the obstacles already on the square keep theirs.
                CreateObstacleModel(position.squareModel, obstacleType);
                ContainerManager.Instance.CreateContainerObjFromModel(position.squareModel);
                CreateObstacleObjectFromModel(position, GetPriorObstacle(position));
            }
        }

        /// <summary>
        /// Adds one obstacle on top of whatever the square already holds. An empty square first
        /// gets a container model, the container is marked stable, and the obstacle type is
        /// reported to LimitManager's counter, which RemoveObstacle later decrements. The type None
        /// is ignored.
        /// </summary>
        public void CreateObstacleModel(SquareModel square, ObstacleType obstacleType) {
            if(obstacleType != ObstacleType.None) {
                ObstacleModel obstacleModel = ObstacleModelFactory.Create(obstacleType, square.pos);

                if(square.IsEmpty()) {
                    ContainerManager.Instance.CreateContainerModel(square);
                }

                square.container.stable = true;
                square.container.AddObstacleModel(obstacleModel);

                LimitManager.Instance.AddToCounter(square, obstacleType);
            }
        }

        /// <summary>
        /// Spawns a view for every obstacle model in the square's container, in container order,
        /// after making sure the container view exists. Each model can be registered only once,
        /// since obstacleControllers.Add throws on a model that is already a key.
        /// </summary>
        public void CreateObstacleObjectsFromModel(SquarePosition position) {
            SquareModel square = position.squareModel;

            if(square.HasObstacle()) {
                ContainerManager.Instance.CreateContainerObjFromModel(square);

                foreach(ObstacleModel obstacleModel in square.container.obstacles) {
                    Transform parent = ContainerManager.Instance.GetContainerContentRoot(square).transform;
                    // Spawns the view at the origin, then parents it and resets it to zero local
                    // position and unit scale. This centres the view in the container at its own
                    // size, whatever transform the spawned object had.
                    GameObject obstacle = TrashMan.spawn(GetObstaclePrefab(obstacleModel.type, square), Vector3.zero, Quaternion.identity);
                    obstacle.transform.SetParent(parent);
                    obstacle.transform.localPosition = Vector3.zero;

                    obstacle.transform.localScale = Vector3.one;
                    obstacle.GetComponent<ObstacleController>().SetModel(obstacleModel);
                    obstacle.GetComponent<ObstacleController>().UpdateView();
                    obstacle.GetComponent<ObstacleController>().SetOrderLayer(position);
                    ContainerManager.Instance.GetContainerController(square).obstacleControllers.Add(obstacleModel, obstacle.GetComponent<ObstacleController>());
                    ContainerManager.Instance.GetContainerController(square).containerView.UpdateView();

                    // Refreshes the border controllers per obstacle so the honey, jam or garland
                    // borders at this position match the new view.
                    if(IsHoney(obstacleModel.type)) {
                        honeyBordersController.UpdateBordersAt(position);
                    }
                    if (obstacleModel.type == ObstacleType.Jam1) {
                        jamBordersController.UpdateBordersAt(position);
                    }
                    if (IsGarland(obstacleModel.type)) {
                        garlandBorderController.UpdateBordersAt(position);
                    }
                }
            }
        }

        /// <summary>
        /// Does the same spawning and registration as CreateObstacleObjectsFromModel, but for a
        /// single model. Passing borderCheck as false skips the honey and jam border refresh; the
        /// garland border is refreshed either way.
        /// </summary>
        public void CreateObstacleObjectFromModel(SquarePosition position, ObstacleModel obstacleModel, bool borderCheck = true) {
            SquareModel square = position.squareModel;
            Transform parent = ContainerManager.Instance.GetContainerContentRoot(square).transform;
            GameObject obstacle = TrashMan.spawn(GetObstaclePrefab(obstacleModel.type, square), Vector3.zero, Quaternion.identity);
            obstacle.transform.SetParent(parent);
            obstacle.transform.localPosition = Vector3.zero;
            obstacle.transform.localScale = Vector3.one;
            obstacle.GetComponent<ObstacleController>().SetModel(obstacleModel);
            obstacle.GetComponent<ObstacleController>().UpdateView();
            obstacle.GetComponent<ObstacleController>().SetOrderLayer(position);
            ContainerManager.Instance.GetContainerController(square).obstacleControllers.Add(obstacleModel, obstacle.GetComponent<ObstacleController>());
            ContainerManager.Instance.GetContainerController(square).containerView.UpdateView();

            if(IsHoney(obstacleModel.type) && borderCheck) {
                honeyBordersController.UpdateBordersAt(position);
            }
            if(obstacleModel.type == ObstacleType.Jam1 && borderCheck) {
                jamBordersController.UpdateBordersAt(position);
            }
            if (IsGarland(obstacleModel.type))
            {
                garlandBorderController.UpdateBordersAt(position);
            }
        }

        public ObstacleModel GetPriorObstacle(SquarePosition position) {
            return GetPriorObstacle(position.squareModel);
        }

        /// <summary>
        /// Returns the obstacle the container reports as its prior one, which is the one that hits
        /// and removal act on. A square with no container gives null.
        /// </summary>
        public ObstacleModel GetPriorObstacle(SquareModel square) {
            if(!square.IsEmpty()) {
                return square.container.GetPriorObstacle();
            }

            return null;
        }

        /// <summary>
        /// Finds the first obstacle whose decreasedType equals the new model's type, that is, the
        /// one the new model was made from. It re-keys that obstacle's controller under the new
        /// model and swaps the model in the container. If no obstacle matches, nothing changes.
        /// </summary>
        public void ReplaceObstacle(SquarePosition position, ObstacleModel newObstacleModel) {
            SquareModel square = position.squareModel;

            if(!square.IsEmpty() && square.container.obstacles != null) {
                for(int i = 0; i < square.container.obstacles.Count; i++) {
                    if(square.container.obstacles[i].decreasedType == newObstacleModel.type) {
                        ObstacleModel oldObstacleModel = square.container.obstacles[i];

                        // The controller must be read before its old key is removed. The same
                        // controller object is kept, so its view carries on with the new model.
                        ObstacleController obstacleController = ContainerManager.Instance.GetContainerController(square).obstacleControllers[oldObstacleModel];

                        ContainerManager.Instance.GetContainerController(square).obstacleControllers.Remove(oldObstacleModel);
                        ContainerManager.Instance.GetContainerController(square).obstacleControllers.Add(newObstacleModel, obstacleController);

                        square.container.ReplaceObstacleModel(oldObstacleModel, newObstacleModel);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Only starts the destroy animation on the top obstacle's controller and decrements
        /// LimitManager's counter for its type; the model is not taken out of the container in this
        /// method. A square without obstacles is ignored.
        /// </summary>
        public void RemoveObstacle(SquarePosition position) {
            ObstacleModel obstacleModel = GetPriorObstacle(position);

            if(obstacleModel != null) {
                ContainerController containerController = ContainerManager.Instance.GetContainerController(position);
                ObstacleController obstacleController = containerController.obstacleControllers[obstacleModel];

                obstacleController.AnimateDestroy(position);
                LimitManager.Instance.DeleteFromCounter(obstacleModel.type);
            }
        }

        /// <summary>
        /// Applies one hit to the square's top obstacle and reports the outcome. It returns Pass
        /// when there is no obstacle, Deny when the source is not accepted or the hit comes too
        /// soon, and Hit otherwise. Hammer hits are accepted whatever trigger sources the obstacle
        /// allows.
        /// </summary>
        public TriggerResult DecreaseObstacleDurability(SquarePosition position, TriggerSource source, int sourceId, DropType sourceType = DropType.None) {
            SquareModel square = position.squareModel;
            ObstacleModel obstacleModel = GetPriorObstacle(position);

            if(obstacleModel != null) {
                if(obstacleModel.CheckTriggerSource(source) || source == TriggerSource.Hammer) {
                    if (source != TriggerSource.Merge) {
                        // Applies a cooldown between hits, which Merge skips. With triggerDelay
                        // 0.2 and a last hit at 10.0 s, a hit at 10.1 s is denied and one at 10.25
                        // s goes through. The time is stored before the durability branch, so even
                        // a Breadster hit that changes nothing restarts the cooldown.
                        if (Time.timeSinceLevelLoad - obstacleModel.lastHitTime < obstacleModel.triggerDelay) {
                            return TriggerResult.Deny;
                        }
                    }
                    obstacleModel.lastHitTime = Time.timeSinceLevelLoad;

                    // At durability 1 the hit removes the obstacle instead of creating a weaker
                    // model.
                    if(obstacleModel.durability == 1) {
                        RemoveObstacle(position);
                        return TriggerResult.Hit;
                    } else {
                        if(obstacleModel.type == ObstacleType.BreadsterSingle ||
                           obstacleModel.type == ObstacleType.BreadsterDouble1 ||
                           obstacleModel.type == ObstacleType.BreadsterDouble2) {
                            // When CanAdd returns false for Breadster, the hit is still reported
                            // as Hit, but the obstacle keeps its current model and durability.
                            if(!TargetManager.Instance.CanAdd(TargetType.Breadster)) {
                                return TriggerResult.Hit;
                            }
                        }

                        ObstacleModel decreasedObstacleModel = ObstacleModelFactory.Create(obstacleModel.decreasedType, position);

                        // The controller is looked up under the old model key before
                        // ReplaceObstacle re-keys it. After that call, the old model is no longer
                        // a key in obstacleControllers.
                        ContainerController containerController = ContainerManager.Instance.GetContainerController(square);

                        containerController.obstacleControllers[obstacleModel]
                            .AnimateDecrease(position);

                        containerController.obstacleControllers[obstacleModel].SetModel(decreasedObstacleModel);

                        containerController.containerView.UpdateView();

                        ReplaceObstacle(position, decreasedObstacleModel);

                        return TriggerResult.Hit;
                    }
                } else {
                    return TriggerResult.Deny;
                }
            } else {
                return TriggerResult.Pass;
            }
        }

        /// <summary>
        /// Maps every level of an obstacle family to one shared prefab. A box whose square holds a
        /// power-up drop uses the power-up box prefab. Unlisted types, such as None, give null.
        /// </summary>
        public GameObject GetObstaclePrefab(ObstacleType obstacleType, SquareModel square) {
            switch(obstacleType) {
                case ObstacleType.BlockPlaceholder:
                    return blockPlaceholderPrefab;
                case ObstacleType.Box1:
                case ObstacleType.Box2:
                case ObstacleType.Box3:
                case ObstacleType.Box4:
                case ObstacleType.Box5:
                    if (square.HasDrop() && PowerUpManager.Instance.IsPowerUp(square.container.drop)) {
                        return boxPowerUpObstaclePrefab;
                    } else {
                        return boxObstaclePrefab;
                    }
                case ObstacleType.BlackBox1:
                case ObstacleType.BlackBox2:
                case ObstacleType.BlackBox3:
                case ObstacleType.BlackBox4:
                case ObstacleType.BlackBox5:
                    return blackBoxObstaclePrefab;
                case ObstacleType.Chain1:
                case ObstacleType.Chain2:
                    return chainObstaclePrefab;
                case ObstacleType.Barrel1:
                case ObstacleType.Barrel2:
                case ObstacleType.Barrel3:
                    return barrelObstaclePrefab;
                case ObstacleType.Stone1:
                case ObstacleType.Stone2:
                case ObstacleType.Stone3:
                    return stoneObstaclePrefab;
                case ObstacleType.Candle1:
                case ObstacleType.Candle2:
                    return candleObstaclePrefab;
                case ObstacleType.Coconut1:
                case ObstacleType.Coconut2:
                case ObstacleType.Coconut3:
                    return coconutObstaclePrefab;
                case ObstacleType.IceCube1:
                case ObstacleType.IceCube2:
                    return icecubeObstaclePrefab;
                case ObstacleType.BreadsterDouble1:
                case ObstacleType.BreadsterDouble2:
                    return breadsterDoubleObstaclePrefab;
                case ObstacleType.BreadsterSingle:
                    return breadsterSingleObstaclePrefab;
                case ObstacleType.Honey1:
                case ObstacleType.Honey2:
                case ObstacleType.Honey3:
                case ObstacleType.Honey4:
                case ObstacleType.Honey5:
                case ObstacleType.Honey6:
                    return honeyObstaclePrefab;
                case ObstacleType.IceCream1:
                case ObstacleType.IceCream2:
                case ObstacleType.IceCreamSpecial1:
                case ObstacleType.IceCreamSpecial2:
                    return iceCreamObstaclePrefab;
                case ObstacleType.Jam1:
                    return jamObstaclePrefab;
                case ObstacleType.Garland1:
                case ObstacleType.Garland2:
                case ObstacleType.Garland3:
                case ObstacleType.Garland4:
                    return garlandObstaclePrefab;
                case ObstacleType.Bowl1:
                case ObstacleType.Bowl2:
                    return bowlObstaclePrefab;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Only the first level of each family maps to a target type: Box1 gives TargetType.Box,
        /// while Box2 gives None. BreadsterDouble1 maps to Breadster, but BreadsterDouble2 and
        /// BreadsterSingle do not.
        /// </summary>
        public TargetType GetTargetTypeForObstacle(ObstacleType obstacleType) {
            switch(obstacleType) {
                case ObstacleType.Box1:
                    return TargetType.Box;
                case ObstacleType.Biscuit1:
                    return TargetType.Biscuit;
                case ObstacleType.Chain1:
                    return TargetType.Chain;
                case ObstacleType.Barrel1:
                    return TargetType.Barrel;
                case ObstacleType.Stone1:
                    return TargetType.Stone;
                case ObstacleType.Candle1:
                    return TargetType.Candle;
                case ObstacleType.Coconut1:
                    return TargetType.Coconut;
                case ObstacleType.IceCube1:
                    return TargetType.IceCube;
                case ObstacleType.Honey1:
                    return TargetType.Honey;
                case ObstacleType.IceCream1:
                    return TargetType.IceCream;
                case ObstacleType.IceCreamSpecial1:
                    return TargetType.IceCreamSpecial;
                case ObstacleType.Jam1:
                    return TargetType.Jam;
                case ObstacleType.BlackBox1:
                    return TargetType.BlackBox;
                case ObstacleType.Bowl1:
                    return TargetType.Bowl;
                case ObstacleType.BreadsterDouble1:
                    return TargetType.Breadster;
                default:
                    return TargetType.None;
            }
        }

        public bool IsHoney(ObstacleType obstacleType) {
            switch(obstacleType) {
                case ObstacleType.Honey1:
                case ObstacleType.Honey2:
                case ObstacleType.Honey3:
                case ObstacleType.Honey4:
                case ObstacleType.Honey5:
                case ObstacleType.Honey6:
                    return true;
                default:
                    return false;
            }
        }

        public bool IsGarland(ObstacleType obstacleType) {
            switch(obstacleType) {
                case ObstacleType.Garland1:
                case ObstacleType.Garland2:
                case ObstacleType.Garland3:
                case ObstacleType.Garland4:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Covers levels 1 to 4 of Box and BlackBox; Box5 and BlackBox5 give false.
        /// </summary>
        public bool IsBox(ObstacleType obstacleType) {
            switch(obstacleType) {
                case ObstacleType.Box1:
                case ObstacleType.Box2:
                case ObstacleType.Box3:
                case ObstacleType.Box4:
                case ObstacleType.BlackBox1:
                case ObstacleType.BlackBox2:
                case ObstacleType.BlackBox3:
                case ObstacleType.BlackBox4:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns true for every coconut and ice cream level, including the special ice creams.
        /// </summary>
        public bool IsGeneratorType(ObstacleType obstacleType) {
            switch(obstacleType) {
                case ObstacleType.Coconut1:
                case ObstacleType.Coconut2:
                case ObstacleType.Coconut3:
                case ObstacleType.IceCream1:
                case ObstacleType.IceCream2:
                case ObstacleType.IceCreamSpecial1:
                case ObstacleType.IceCreamSpecial2:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Resets only the three border controllers; obstacle models and spawned views are left as
        /// they are.
        /// </summary>
        public void Clear() {
            honeyBordersController.Clear();
            jamBordersController.Clear();
            garlandBorderController.Clear();
        }
    }
}
