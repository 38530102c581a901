namespace Match3
{
    /// <summary>
    /// Serialized gnome hidden under the board at (x, y); the gnome type picks its shape.
    /// </summary>
    [System.Serializable]
    public class GnomeData
    {
        public int x;
        public int y;
        public int gnomeType;
    }
}
