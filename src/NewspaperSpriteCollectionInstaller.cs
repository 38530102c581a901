/*
 * Binds the inspector-assigned sprite collection under the id "NewspaperSprites", which
 * NewspaperManager injects for sprite lookups by name.
 */
using UnityEngine;
using Zenject;

public class NewspaperSpriteCollectionInstaller : ScriptableObjectInstaller<NewspaperSpriteCollectionInstaller>
{
    [SerializeField]
    private SpriteCollection SpriteCollection;

    public override void InstallBindings()
    {
        Container.BindInstance(SpriteCollection).WithId("NewspaperSprites");
    }

    private void OnValidate()
    {
        
    }
}
