// Stand-in for the Tao Framework's Tao.Platform.Windows.SimpleOpenGlControl. The real control makes its
// OpenGL context through WGL, which Mono on X11 does not have; this one makes it through GLX
// (Tao.Platform.X11) for the control's own X window, on the X display that Mono's Windows Forms draws with.
using System;
using System.Reflection;
using System.Windows.Forms;
using Tao.OpenGl;
using Tao.Platform.X11;

namespace Tao.Platform.Windows
{
    public class SimpleOpenGlControl : UserControl
    {
        IntPtr display;
        IntPtr context;

        public byte AccumBits { get; set; }
        public byte ColorBits { get; set; }
        public byte DepthBits { get; set; }
        public byte StencilBits { get; set; }
        public bool AutoCheckErrors { get; set; }
        public bool AutoFinish { get; set; }
        public bool AutoMakeCurrent { get; set; }
        public bool AutoSwapBuffers { get; set; }

        public SimpleOpenGlControl()
        {
            SetStyle(ControlStyles.Opaque, true);   // GL draws the whole picture: no background over it
        }

        // InitializeContexts(): make a double-buffered RGBA context for this control's window, and make it current
        public void InitializeContexts()
        {
            Type x11 = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11");
            BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Static;
            display = (IntPtr)x11.GetField("DisplayHandle", flags).GetValue(null);
            int screen = (int)x11.GetField("ScreenNo", flags).GetValue(null);
            int accum = AccumBits / 4;
            // ColorBits is ignored in this stub; the Tao control requests that colour depth.
            int[] attributes = { Glx.GLX_RGBA, Glx.GLX_DOUBLEBUFFER, Glx.GLX_DEPTH_SIZE, DepthBits,
                Glx.GLX_STENCIL_SIZE, StencilBits, Glx.GLX_ACCUM_RED_SIZE, accum, Glx.GLX_ACCUM_GREEN_SIZE, accum,
                Glx.GLX_ACCUM_BLUE_SIZE, accum, Glx.GLX_ACCUM_ALPHA_SIZE, accum, 0 };
            IntPtr visual = Glx.glXChooseVisual(display, screen, attributes);
            context = Glx.glXCreateContext(display, visual, IntPtr.Zero, true);
            Glx.glXMakeCurrent(display, Handle, context);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // AutoCheckErrors is ignored here; the Tao control checks glGetError after painting.
            if (AutoMakeCurrent)
                Glx.glXMakeCurrent(display, Handle, context);
            base.OnPaint(e);                  // raises Paint: the owner draws
            if (AutoFinish)
                Gl.glFinish();
            if (AutoSwapBuffers)
                Glx.glXSwapBuffers(display, Handle);
        }

        // Mesa's software GLX takes the window's new size only at a swap: swap so the next frame is drawn whole
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if (context != IntPtr.Zero)
                Glx.glXSwapBuffers(display, Handle);
        }
    }
}
