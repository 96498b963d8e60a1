// Stand-in for Fusillade (package fusillade): the priority a request is sent with.
namespace Fusillade
{
    public enum Priority
    {
        UserInitiated = 100,
    }
}
