namespace Match3
{
    /// <summary>
    /// A drop on the board. Colours match their own colour; power-ups and collectables match
    /// nothing.
    /// </summary>
    public class DropModel
    {
        public DropType type;
        public bool isMatchable;

        public DropModel(DropType type)
        {
            this.type = type;
            isMatchable = type >= DropType.Color1 && type <= DropType.Color6;
        }

        public bool IsMatch(DropModel other)
        {
            return other != null && isMatchable && other.isMatchable && other.type == type;
        }
    }
}
