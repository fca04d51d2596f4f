/*
 * An element editor for Image entities. It names its template key and the resource dictionary, in
 * the running assembly, that holds the editor template. It also offers a static command that sizes
 * an image to its source's pixel dimensions.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Media.Imaging;
using Soltemex.CHomeVisualEditor.Entities;
using Soltemex.CHomeVisualEditor.Extensibility;
using Soltemex.CHomeVisualEditor.Properties;

namespace Soltemex.CHomeVisualEditor.Editors
{
    public class ImageEditor : ElementEditorBase
    {
        private string _templateKey;
        private Uri _resourceUri;
        public ImageEditor()
        {
            _templateKey = "ImageEditorTemplate";
            // The assembly name is read at runtime, so this relative component URI always points
            // into the assembly running this code.
            _resourceUri = new Uri(string.Format("/{0};component/Themes/ElementEditors.xaml", Assembly.GetExecutingAssembly().GetName().Name), UriKind.Relative);
        }

        public override string EditorName
        {
            get { return Lang.Editor_ImageEditor; }
        }

        public override Type TargetType
        {
            get { return typeof(Image); }
        }

        protected override string EditorTemplateKey
        {
            get { return _templateKey; }
        }
        protected override Uri EditorResourceUri
        {
            get { return _resourceUri; }
        }

        static ImageEditor()
        {
            // One command instance is shared by every editor instance.
            NoResizeCommand = new DelegateCommand<Image>(OnNoResize);
        }

        public static DelegateCommand<Image> NoResizeCommand { get; private set; }

        private static void OnNoResize(Image image)
        {
            // An image with no design-time source is left unchanged.
            if (!string.IsNullOrEmpty(image.DesignTimeSource))
            {
                try
                {
                    // Any failure, such as an invalid URI or an unreadable file, leaves the width
                    // and height as they were.
                    BitmapImage bitmap = new BitmapImage(new Uri(image.DesignTimeSource));
                    // Pixel dimensions are used, so a 200 by 100 bitmap gives 200 by 100 whatever
                    // its DPI.
                    image.Width = bitmap.PixelWidth;
                    image.Height = bitmap.PixelHeight;
                }
                catch (Exception)
                {

                }
            }
        }
    }
}
