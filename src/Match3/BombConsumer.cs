using UnityEngine;

namespace Match3
{
    /// <summary>
    /// Sets off a bomb: its square and every square within two steps are hit, and the walls in
    /// the blast's two rings break.
    /// </summary>
    public class BombConsumer : IPowerUpConsumer
    {
        public void ConsumeBomb(SquarePosition position)
        {
            foreach (SquareModel square in BoardManager.Instance)
            {
                if (Mathf.Abs(square.pos.col - position.col) <= 2 && Mathf.Abs(square.pos.row - position.row) <= 2)
                {
                    PowerUpManager.Instance.HitSquare(square.pos, TriggerSource.PowerUp);
                }
            }
            WallManager.Instance.TriggerBaseWallPositions(position);
            WallManager.Instance.TriggerFirstRingWallPositions(position);
            WallManager.Instance.TriggerSecondRingWallPositions(position);

            TargetManager.Instance.PushAllCommits();
            GravityManager.Instance.Fill();
        }
    }
}
