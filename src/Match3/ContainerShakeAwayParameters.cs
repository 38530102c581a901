namespace Match3
{
    /// <summary>
    /// How the containers around a blast are pushed away: a container starts distance /
    /// timeDelayParameter seconds after the blast and moves strength units for duration seconds.
    /// </summary>
    public class ContainerShakeAwayParameters
    {
        public float timeDelayParameter = 10f;
        public float strength = 0.2f;
        public float duration = 0.15f;
    }
}
