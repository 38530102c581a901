/*
 * Static counter handing out increasing ids from 1; Reset starts it again, so ids repeat across
 * resets.
 */
namespace Match3
{
    public class IdGenerator
    {
        public const int Undefined = -1;
        static int generator = 1;

        public static int GetNewId()
        {
            return generator++;
        }

        public static void Reset()
        {
            generator = 1;
        }
    }
}
