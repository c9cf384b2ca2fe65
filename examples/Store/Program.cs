// The store's start (examples/Store): starts the stand-in servers, builds the scene and runs the engine loop.
using UnityEngine;

static class Program
{
    static void Main(string[] args)
    {
    }
}
