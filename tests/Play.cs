/*
 * Gives each test a new game whose PlayerPrefs point at its own empty temporary file, so no saved
 * value leaks between tests; Dispose deletes that file. Helpers feed input lines to the host and
 * read objects, texts and the active scene.
 */
using Example;
using UnityEngine;
using UnityEngine.UI;

namespace Tests
{
    /// <summary>A fresh game over an empty save of its own through the example host, with short ways to type and read.</summary>
    public abstract class Play : System.IDisposable
    {
        protected readonly Host host = new Host();
        protected readonly string save = System.IO.Path.GetTempFileName();

        protected Play()
        {
            // Must come before host.Start so that the game's first reads and writes use this file;
            // setting the path also drops any values read earlier.
            PlayerPrefs.path = save;
            host.Start();
        }

        public void Dispose() { System.IO.File.Delete(save); }

        protected void Run(params string[] lines)
        {
            foreach (string line in lines) host.Run(line);
        }

        protected GameObject Find(string name) { return host.Find(name); }
        protected string Text(string name) { return Find(name).GetComponent<Text>().text; }
        protected bool Active(string name)
        {
            // An ArgumentException from the lookup counts as not active, as a null result does.
            try { return host.Find(name) != null; }
            catch (System.ArgumentException) { return false; }
        }

        protected static string Scene { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; } }
    }
}
