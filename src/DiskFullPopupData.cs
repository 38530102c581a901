/// <summary>
/// Data of DiskFullPopup: which disk problem was found.
/// </summary>
public class DiskFullPopupData : PopupData
{
    public enum Type
    {
        /// <summary>The buffer file could not be made, so nothing can be saved.</summary>
        AllocationError,
        /// <summary>Other files took part of the buffer, so the disk is nearly full.</summary>
        BufferUsed,
    }

    public readonly Type ErrorType;

    public DiskFullPopupData(Type errorType)
    {
        ErrorType = errorType;
    }
}
