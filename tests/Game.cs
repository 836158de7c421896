using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test gets a new phone: an empty data folder, and what the game prints is kept in output.</summary>
public abstract class Game : IDisposable
{
    protected readonly StringWriter output = new StringWriter();

    protected Game()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Console.SetOut(output);
    }

    public void Dispose()
    {
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        Directory.Delete(Application.persistentDataPath, true);
    }

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
    protected static T OnCamera<T>() => Camera.main.GetComponent<T>();
}
