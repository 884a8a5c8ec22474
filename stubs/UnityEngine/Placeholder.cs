// Stand-in for the Unity engine: the namespace, until the engine's types are written here.
namespace UnityEngine { }
