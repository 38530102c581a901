/// <summary>A condition a service needs before it may do its work, such as free disk space for saving.</summary>
public interface IDependency
{
    bool IsSatisfied();
}
