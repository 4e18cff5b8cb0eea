using System.Linq;
using System.Reflection;
using UnityEngine;

// The scenes: each public static method of Scenes builds the scene of its name.
public static partial class Scenes
{
    static MethodInfo[] Builders
    {
        get { return typeof(Scenes).GetMethods(BindingFlags.Public | BindingFlags.Static).Where(m => m.GetParameters().Length == 0 && m.ReturnType == typeof(void) && m.Name != "Register").ToArray(); }
    }

    public static string[] Names { get { return Builders.Select(m => m.Name).ToArray(); } }

    public static void Register()
    {
        foreach (MethodInfo m in Builders) StandIn.RegisterScene(m.Name, () => m.Invoke(null, null));
    }
}
