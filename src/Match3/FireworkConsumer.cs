namespace Match3
{
    /// <summary>
    /// Sets off a firework: every square of its row (horizontal) or column (vertical) is hit, and
    /// the walls around its square break.
    /// </summary>
    public class FireworkConsumer : IPowerUpConsumer
    {
        /// <summary>
        /// hitSelf hits the firework's own square too (a firework a plane carried there); refill
        /// counts the hits and refills the board afterwards.
        /// </summary>
        public void ConsumeFireworkPowerUp(SquarePosition position, DropType fireworkType, bool hitSelf, bool refill)
        {
            foreach (SquareModel square in BoardManager.Instance)
            {
                bool inLine = fireworkType == DropType.FireworkHorizontal ? square.pos.row == position.row : square.pos.col == position.col;
                if (inLine && (hitSelf || !square.pos.Equals(position)))
                {
                    PowerUpManager.Instance.HitSquare(square.pos, TriggerSource.PowerUp);
                }
            }
            WallManager.Instance.TriggerBaseWallPositions(position);

            if (refill)
            {
                TargetManager.Instance.PushAllCommits();
                GravityManager.Instance.Fill();
            }
        }
    }
}
