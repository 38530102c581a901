// Stand-in for the Firebase SDK's app (Google's analytics backend): its dependencies are always present on this
// machine, so the check answers Available at once.
using System.Threading.Tasks;

namespace Firebase
{
    public static class FirebaseApp
    {
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}
