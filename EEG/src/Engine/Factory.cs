/*
 * Hands out EmoEngine instances through one shared Factory that is created on first access to
 * Instance.
 */
namespace EEG.Engine
{
    /// <summary>
    /// Defines a factory for EEG engines.
    /// </summary>
    public class Factory
    {
        private static Factory _instance;

        public static Factory Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new Factory();
                }
                return _instance;
            }
        }

        public virtual EmoEngine CreateEmoEngine()
        {
            // Each call builds a new wrapper that attaches its own handlers to
            // Emotiv.EmoEngine.Instance.
            return new EmoEngine();
        }
    }
}
