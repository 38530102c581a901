// Stand-in for the RSG C-Sharp-Promise library (written from the game's calls).
namespace RSG
{
    public enum PromiseState
    {
        Pending,
        Rejected,
        Resolved
    }
}
