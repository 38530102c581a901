// Launches the game: boots it as Unity would and runs its frames in real time.
namespace Start
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            GameHost.Boot();
            GameHost.Run();
        }
    }
}
