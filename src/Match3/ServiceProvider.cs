using FluxCore;
using Zenject;

namespace Match3
{
    /// <summary>
    /// Static access to project-wide managers for board code that the container does not inject.
    /// </summary>
    public class ServiceProvider : SingletonComponent<ServiceProvider>
    {
        [Inject] public LevelManager LevelManager { get; private set; }

        [Inject] public MockScoreManager MockScoreManager { get; private set; }
    }
}
