/*
 * Declares an empty internal class, exampleCode, with no members.
 */
namespace WatchTestWindControl
{
    class exampleCode
    {
    }
}
