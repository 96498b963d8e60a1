// Stand-in for IntelliAbb.Xamarin.Controls (package IntelliAbb.Xamarin.Controls): the checkbox's outline shape.
namespace IntelliAbb.Xamarin.Controls
{
    public enum Shape
    {
        Circle,
        Rectangle,
    }
}
