namespace Match3
{
    /// <summary>
    /// Builds obstacle models. The stage number in the type name is the durability; obstacles that
    /// cover a drop are hit by matching that drop, the others by matches next to them, and every
    /// obstacle by power-ups. A bowl opens when hit (Bowl2 to Bowl1) and goes when hit open; an
    /// open bowl closes again into Bowl2. Breadsters are never cleared: each hit pops a bread.
    /// </summary>
    public static class ObstacleModelFactory
    {
        private const float TriggerDelay = 0.2f;

        public static ObstacleModel Create(ObstacleType type, SquarePosition position)
        {
            ObstacleModel model = New(type.GetBaseType());
            model.type = type;
            model.position = position;
            int stage = type - type.GetBaseType() + 1;
            model.durability = stage;
            model.decreasedType = stage > 1 ? type - 1 : ObstacleType.None;
            if (type == ObstacleType.Bowl1)
            {
                model.decreasedType = ObstacleType.Bowl2;
            }
            else if (type == ObstacleType.BreadsterSingle || type == ObstacleType.BreadsterDouble1 || type == ObstacleType.BreadsterDouble2)
            {
                model.durability = 2;
                model.decreasedType = type == ObstacleType.BreadsterDouble2 ? ObstacleType.BreadsterDouble1 :
                    type == ObstacleType.BreadsterDouble1 ? ObstacleType.BreadsterDouble2 : type;
            }
            model.allowMatch = CoversDrop(type.GetBaseType());
            model.triggerSources = model.allowMatch
                ? new[] {TriggerSource.Merge, TriggerSource.PowerUp}
                : new[] {TriggerSource.Neighbor, TriggerSource.PowerUp, TriggerSource.DropDestroy};
            model.triggerDelay = TriggerDelay;
            return model;
        }

        private static ObstacleModel New(ObstacleType baseType)
        {
            switch (baseType)
            {
                case ObstacleType.Honey1:
                    return new HoneyObstacleModel();
                case ObstacleType.Garland1:
                    return new GarlandObstacleModel();
                case ObstacleType.Bowl1:
                    return new BowlObstacleModel();
                case ObstacleType.BlackBox1:
                    return new BlackBoxObstacleModel();
                default:
                    return new ObstacleModel();
            }
        }

        private static bool CoversDrop(ObstacleType baseType)
        {
            return baseType == ObstacleType.Chain1 || baseType == ObstacleType.Biscuit1 ||
                   baseType == ObstacleType.Honey1 || baseType == ObstacleType.Jam1;
        }
    }
}
