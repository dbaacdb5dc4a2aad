/*
 * Seven command verbs, get through help, numbered 0 to 6.
 */
namespace BrilaTor.Enums
{
    public enum eEsuPlatform2Commands
    {
          get,
          set,
          queryObjects,
          create,
          request,
          release,
          help
    }
}
