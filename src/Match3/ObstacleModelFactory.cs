namespace Match3
{
    /// <summary>
    /// Builds obstacle models. The stage number in the type name is the durability; obstacles that
    /// cover a drop are hit by matching that drop, the others by matches next to them, and every
    /// obstacle by power-ups.
    /// </summary>
    public static class ObstacleModelFactory
    {
        private const float TriggerDelay = 0.2f;

        public static ObstacleModel Create(ObstacleType type, SquarePosition position)
        {
            ObstacleModel model = new ObstacleModel();
            model.type = type;
            model.position = position;
            int stage = type - type.GetBaseType() + 1;
            model.durability = stage;
            model.decreasedType = stage > 1 ? type - 1 : ObstacleType.None;
            model.allowMatch = CoversDrop(type.GetBaseType());
            model.triggerSources = model.allowMatch
                ? new[] {TriggerSource.Merge, TriggerSource.PowerUp}
                : new[] {TriggerSource.Neighbor, TriggerSource.PowerUp, TriggerSource.DropDestroy};
            model.triggerDelay = TriggerDelay;
            return model;
        }

        private static bool CoversDrop(ObstacleType baseType)
        {
            return baseType == ObstacleType.Chain1 || baseType == ObstacleType.Biscuit1 ||
                   baseType == ObstacleType.Honey1 || baseType == ObstacleType.Jam1;
        }
    }
}
