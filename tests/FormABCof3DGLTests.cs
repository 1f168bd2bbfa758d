/*
 * xUnit tests that show a real FormABCof3DGL and read pixels and GL state through its glControl's
 * current context. The paint test adds a second Paint handler that samples the finished frame. It
 * then calls the form's Sphere and WireSphere many times and watches the working set. The resize
 * test sets client sizes and checks the viewport and projection the form leaves in GL.
 */
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Tao.OpenGl;
using Xunit;

namespace ABCof3DGL.Tests
{
    public class FormABCof3DGLTests
    {
        // Model(): the model-view matrix whose x axis glControl_Paint draws the spheres along, turned 80 degrees about y
        static double[] Model()
        {
            double[] model = new double[16];
            // The push and pop keep the current model-view unchanged. The result is that matrix
            // times the 80 degree turn.
            Gl.glPushMatrix();
            Gl.glRotated(80.0, 0.0, 1.0, 0.0);
            Gl.glGetDoublev(Gl.GL_MODELVIEW_MATRIX, model);
            Gl.glPopMatrix();
            return model;
        }

        // Row(): read back a row of RGB pixels, width wide, across the sphere drawn at x along that axis
        static float[] Row(double x, int width)
        {
            double[] model = Model();
            double[] projection = new double[16];
            int[] viewport = new int[4];
            double winX, winY, winZ;

            Gl.glGetDoublev(Gl.GL_PROJECTION_MATRIX, projection);
            Gl.glGetIntegerv(Gl.GL_VIEWPORT, viewport);
            // Maps object point (x, 0, 0) through model, projection and viewport to a window
            // pixel, with winY counting from the bottom row.
            Glu.gluProject(x, 0.0, 0.0, model, projection, viewport, out winX, out winY, out winZ);

            float[] rgb = new float[3 * width];
            // Centres the row on winX: for width 41 it starts at winX - 20 and ends at winX + 20.
            // For width 1 it is the single pixel at winX.
            Gl.glReadPixels((int)winX - width / 2, (int)winY, width, 1, Gl.GL_RGB, Gl.GL_FLOAT, rgb);
            return rgb;
        }

        static bool Red(float[] rgb, int i)
        {
            // Strongly red means red above 0.3, with green and blue each under half of red. So
            // (0.8, 0.3, 0.2) passes, but (0.8, 0.5, 0.1) fails because 0.5 is not under 0.4.
            return rgb[3 * i] > 0.3f && rgb[3 * i + 1] < rgb[3 * i] / 2 && rgb[3 * i + 2] < rgb[3 * i] / 2;
        }

        [Fact]
        public void StartDrawsLitSolidSphereAndWireSphereOnBlackWithoutLeakingQuadrics()
        {
            using (FormABCof3DGL form = new FormABCof3DGL())
            {
                float[] solid = null, wire = null, corner = new float[3];
                form.glControl.Paint += (sender, e) =>    // after the form's own: reads the frame before the swap
                {
                    solid = Row(-2.0, 1);
                    wire = Row(2.0, 41);
                    Gl.glReadPixels(0, 0, 1, 1, Gl.GL_RGB, Gl.GL_FLOAT, corner);
                };
                form.Show();
                // DoEvents pumps the paint message, and solid stays null until the handler has
                // run.
                for (int i = 0; solid == null && i < 500; i++)  // paint within 5 s
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }

                Assert.NotNull(solid);
                // The solid sphere's pixel must be red and brighter than 0.6, which a lit face
                // gives.
                Assert.True(Red(solid, 0) && solid[0] > 0.6f, "solid sphere " + string.Join(",", solid));
                bool line = false, gap = false;
                for (int i = 0; i < 41; i++)
                {
                    line |= Red(wire, i);
                    // A gap is background showing between the wire lines, with red under 0.05.
                    gap |= wire[3 * i] < 0.05f;
                }
                Assert.True(line && gap, "wire sphere " + string.Join(",", wire));
                Assert.Equal(new float[3], corner);

                // each draw releases its quadric: after a warm-up, 50,000 more draws of each sphere keep within 2 MiB
                Process process = Process.GetCurrentProcess();
                long before = 0;
                // Iterations -1000 to -1 are warm-up, and the baseline is taken at i == 0.
                for (int i = -1000; i < 50000; i++)
                {
                    if (i == 0)
                    {
                        process.Refresh();
                        before = process.WorkingSet64;
                    }
                    form.Sphere(1.3f, 3, 2);
                    form.WireSphere(1.3f, 3, 2);
                    if (i % 100 == 0)
                        Gl.glFinish();    // lets Mesa release the commands it has drawn
                }
                process.Refresh();
                // 2 << 20 is 2,097,152 bytes.
                Assert.True(process.WorkingSet64 - before < 2 << 20, "grew " + (process.WorkingSet64 - before) + " bytes");
            }
        }

        [Fact]
        public void ResizeFitsViewportToClientWithOneScaleForXAndYAndWholeWireSphereInDepth()
        {
            using (FormABCof3DGL form = new FormABCof3DGL())
            {
                form.Show();
                Application.DoEvents();
                foreach (Size size in new[] { new Size(300, 500), new Size(700, 350) })
                {
                    form.ClientSize = size;
                    // Lets the resize reach the control before GL state is read.
                    Application.DoEvents();

                    int[] viewport = new int[4];
                    double[] projection = new double[16];
                    Gl.glGetIntegerv(Gl.GL_VIEWPORT, viewport);
                    Gl.glGetDoublev(Gl.GL_PROJECTION_MATRIX, projection);
                    Assert.Equal(new[] { 0, 0, size.Width, size.Height }, viewport);
                    // Equal pixel scale for x and y. For 300x500, projection[0] must be 5/3 of
                    // projection[5].
                    Assert.Equal(projection[0] * size.Width, projection[5] * size.Height, 4);   // GL keeps the matrix in floats
                    double[] model = Model();
                    // Column-major: eye z = m[2]*x + m[6]*y + m[10]*z + m[14], with y and z zero
                    // here.
                    double z = model[2] * 2.0 + model[14];    // eye z of the wire sphere's centre, radius 1.3
                    // Depth of the sphere's nearest and farthest points, z + 1.3 and z - 1.3,
                    // taken as p10*z + p14 with no divide by w. Both must lie in [-1, 1].
                    Assert.InRange(projection[10] * (z - 1.3) + projection[14], -1.0, 1.0);
                    Assert.InRange(projection[10] * (z + 1.3) + projection[14], -1.0, 1.0);
                }
            }
        }
    }
}
