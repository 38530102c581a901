/*
 * Declares an empty Unity component in the Match3Editor namespace, with no members.
 */
using FluxCore;
using Match3;
using Newtonsoft.Json;
using UnityEngine;

namespace Match3Editor
{
    public class FileManager : MonoBehaviour
    {
    }
}
