// Stand-in for the WpfAnimatedGif package, which no package source here serves. It has only the
// member UpsControl calls and shows the image without animating it.
using System.Windows.Controls;
using System.Windows.Media;

namespace WpfAnimatedGif
{
    public static class ImageBehavior
    {
        public static void SetAnimatedSource(Image obj, ImageSource value)
        {
            obj.Source = value;
        }
    }
}
