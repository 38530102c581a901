using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace com.calnero.puzzlecafe
{
    /// <summary>
    /// Forms the groups customers arrive in, from the characters marked as customers.
    /// </summary>
    public class CustomerGroupManager : MonoBehaviour
    {
        [Inject] private CharacterInfoManager _characterInfoManager;

        /// <summary>
        /// The template names of a group of one to maxSize customers.
        /// </summary>
        public List<string> FormGroup(int maxSize)
        {
            var customers = _characterInfoManager.GetCharacters().FindAll(character => character.IsCustomer);
            var group = new List<string>();
            for (int i = Random.Range(1, maxSize + 1); i > 0; i--)
                group.Add(customers.GetRandomElement().TemplateName);
            return group;
        }
    }
}
