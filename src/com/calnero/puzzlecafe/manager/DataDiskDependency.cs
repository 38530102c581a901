/*
 * Reports whether a disk buffer file could be allocated when the container initializes;
 * IsSatisfied stays false until Initialize runs and after a failed allocation.
 */
using Zenject;


namespace com.calnero.puzzlecafe.manager
{
    public class DataDiskDependency : IDependency, IInitializable
    {
        private bool _hasSpace = false;
        
        public void Initialize()
        {
            var result = DiskUtils.AllocateBufferFile();
            if (result)
            {
                _hasSpace = true;    
            }
            else
            {
                _hasSpace = false;
            }
        }

        public bool IsSatisfied()
        {
            return _hasSpace;
        }
    }
}
