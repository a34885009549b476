using Xunit;
using UnityEngine;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example's scenes and moves enemies where a test needs them.</summary>
static class Play
{
    public static readonly (float x, float z) far = (40, 0), reach = (2.5f, 0);

    public static void open(string mode, RuntimePlatform platform = RuntimePlatform.Android, bool gyro = true)
    {
        Application.platform = platform;
        SystemInfo.supportsGyroscope = gyro;
        Program.Open(mode.Split(' '));
    }

    /// <summary>Puts the live enemies at the given spots in turn and the rest at <paramref name="others"/>.</summary>
    public static EnemyScript[] place((float x, float z) others, params (float x, float z)[] spots)
    {
        EnemyScript[] all = Object.FindObjectsOfType<EnemyScript>();
        for (int i = 0; i < all.Length; i++)
        {
            (float x, float z) = i < spots.Length ? spots[i] : others;
            all[i].transform.position = new Vector3(x, 1, z);
        }
        return all;
    }

    public static string text(string path) => GameObject.Find(path).GetComponent<UnityEngine.UI.Text>().text;
}
