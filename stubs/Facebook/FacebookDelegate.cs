// Part of the Facebook SDK stand-in (see FB): the callback of a call to Facebook.
namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result);
}
