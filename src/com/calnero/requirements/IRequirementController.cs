namespace com.calnero.requirements
{
    /// <summary>
    /// Tells whether a named requirement holds, so a loader or a quest can wait on conditions it
    /// does not know itself.
    /// </summary>
    public interface IRequirementController
    {
        bool IsRequirementMet(string requirement);
    }
}
