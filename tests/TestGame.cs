// Test harness: launches the game as the host does (its scene builder and the engine's frame loop), each
// launch a fresh process as far as the game can tell (its statics back to their first values).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityStandIn;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class TestGame
{
    public static string NewFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), "wordgame-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    /// <summary>Starts the game on the save folder given (a new one when null) and returns that folder.</summary>
    public static string Launch(string saveFolder = null)
    {
        saveFolder = saveFolder ?? NewFolder();
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", saveFolder);
        Environment.SetEnvironmentVariable("PLAYGAMES_CLOUD_PATH", Path.Combine(saveFolder, "cloud"));
        ResetStatics(typeof(gameController).Assembly);
        Commands.Start(TextWriter.Null);
        return saveFolder;
    }

    /// <summary>Runs host commands and returns what they printed.</summary>
    public static string Run(params string[] commands)
    {
        StringWriter output = new StringWriter();
        foreach (string command in commands)
        {
            Commands.Execute(command, output, TextWriter.Null);
        }
        return output.ToString();
    }

    public static List<string> Exceptions
    {
        get { return Player.Log.Where(l => l.type == LogType.Exception).Select(l => l.message).ToList(); }
    }

    static Dictionary<FieldInfo, object> firstValues;

    /// <summary>
    /// Puts every static field of the game back to the value it had at the first launch (collections as fresh
    /// copies), as a new process would have it.
    /// </summary>
    static void ResetStatics(Assembly assembly)
    {
        if (firstValues == null)
        {
            firstValues = new Dictionary<FieldInfo, object>();
            foreach (Type type in assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!field.IsLiteral && !field.IsInitOnly)
                    {
                        firstValues[field] = Copy(field.GetValue(null));
                    }
                }
            }
        }
        foreach (KeyValuePair<FieldInfo, object> first in firstValues)
        {
            first.Key.SetValue(null, Copy(first.Value));
        }
    }

    static object Copy(object value)
    {
        if (value is Array array)
        {
            return array.Clone();
        }
        if (value != null && value.GetType().IsGenericType && value is System.Collections.ICollection)
        {
            return Activator.CreateInstance(value.GetType(), value);
        }
        return value;
    }
}
