// Script interpreter for bot code: the settings a CTinyJS engine is built with.
namespace TinyJS_Script
{
    public class JavaScriptSettings
    {
        // Set by JSController for the game's ("Calletor") checks; the engine only keeps it.
        public bool mCalletorLintEnabled;
    }
}
