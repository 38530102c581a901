// Part of the Firebase SDK stand-in (see FirebaseApp): whether Firebase's dependencies are present.
namespace Firebase
{
    public enum DependencyStatus
    {
        Available
    }
}
