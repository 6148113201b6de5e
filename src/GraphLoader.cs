using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Reads the drones' waypoint graph: one "x y z" a line.
/// </summary>
public static class GraphLoader
{
    public static List<Vector3> Nodes = new List<Vector3>();

    public static void LoadGraph(string path)
    {
        Nodes = new List<Vector3>();
        foreach (string line in File.ReadAllLines(path))
        {
            string[] p = line.Split(' ');
            Nodes.Add(new Vector3(float.Parse(p[0], CultureInfo.InvariantCulture),
                float.Parse(p[1], CultureInfo.InvariantCulture), float.Parse(p[2], CultureInfo.InvariantCulture)));
        }
    }
}
