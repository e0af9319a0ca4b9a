namespace Chronobot {
#if WINDOWS || XBOX
    static class Program {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args) {
            new GameEngine().Run();
        }
    }
#endif
}
