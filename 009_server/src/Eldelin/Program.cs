/*
 * Process entry point: passes the command-line arguments straight to RAATServerApp.Go.
 */
namespace Eldelin
{
    static class Program
    {
        static void Main(string[] argv) => RAATServerApp.Go(argv);
    }
}
