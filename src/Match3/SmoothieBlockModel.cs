namespace Match3
{
    /// <summary>
    /// A smoothie block, filled by the drops of its colours collected next to it.
    /// </summary>
    public class SmoothieBlockModel : BlockModel
    {
        public bool ContainsType(DropType dropType)
        {
            return dropTypes.Contains(dropType);
        }
    }
}
