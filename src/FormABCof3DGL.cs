/*
 * Shows a window whose docked OpenGL control draws two spheres under one light: a tilted wireframe
 * sphere and a solid smooth-shaded one, side by side. The constructor builds the control, creates
 * its GL context, sizes the window, then sets the viewport, an orthographic projection, the camera
 * and the light. GL state calls need a live context, so InitializeContexts must come before initGl
 * and initLights. Resize rebuilds the viewport and projection from the client area and repaints,
 * and Paint draws each frame relative to the camera matrix left by those setups.
 */
using System.Drawing;
using System.Windows.Forms;
using Tao.OpenGl;
using Tao.Platform.Windows;

namespace ABCof3DGL
{
    public class FormABCof3DGL : System.Windows.Forms.Form
    {
        /// <summary>
        /// Longer viewport side divided by the shorter, so it is at least 1; it widens the view
        /// volume along the longer axis.
        /// </summary>
        double aspRatio;
        public SimpleOpenGlControl glControl;
        int viewportW = 800;
        int viewportH = 600;
        /// <summary>
        /// Half-extents of the view volume along the shorter screen axis.
        /// </summary>
        double winX = 4.0;
        double winY = 4.0;

        //Required designer variable.
        private System.ComponentModel.IContainer components = null;

        public FormABCof3DGL()
        {
            InitializeComponent();

            glControl.InitializeContexts();

            SetBounds(0, 0, 800, 600);

            initGl();
            initLights();
        }

        public void initGl()
        {
            Gl.glViewport(0, 0, viewportW, viewportH);

            Gl.glMatrixMode(Gl.GL_PROJECTION);   // To operate on the projection matrix
            Gl.glLoadIdentity();                 // Reset projection matrix

            // With 800x600, aspRatio is 1.333, x spans ±5.333 and y spans ±4, so both axes get 75
            // pixels per unit and spheres stay round.
            if (viewportW > viewportH)
            {
                aspRatio = (double)viewportW / viewportH;
                Gl.glOrtho(-winX * aspRatio, winX * aspRatio, -winY, winY, -10.0, 10.0);
            }
            else
            {
                aspRatio = (double)viewportH / viewportW;
                Gl.glOrtho(-winX, winX, -winY * aspRatio, winY * aspRatio, -10.0, 10.0);
            }
            Gl.glMatrixMode(Gl.GL_MODELVIEW);    // To operate on model-view matrix
            Gl.glLoadIdentity();                 // Reset
            // Camera at (2,2,2) looking at the origin with +y up; the near and far planes (-10 and
            // 10) are measured from this eye point.
            Glu.gluLookAt(2.0, 2.0, 2.0, 0.0, 0.0, 0.0, 0.0, 1.0, 0.0);
        }

        public void initLights()
        {
            // A w of 1 makes this a positional light; a w of 0 would make it directional.
            float[] light0_pos = { 1.5f, 2.6f, 4.0f, 1.0f };  // change for diff lighting effects
            float[] light0_amb = { 0.25f, 0.2f, 0.2f, 0.0f };
            float[] light0_diff = { 1.0f, 0.1f, 0.0f, 0.0f };
            float[] light0_spec = { 0.8f, 0.8f, 0.8f, 0.0f };

            Gl.glLightfv(Gl.GL_LIGHT0, Gl.GL_POSITION, light0_pos);
            Gl.glLightfv(Gl.GL_LIGHT0, Gl.GL_AMBIENT, light0_amb);
            Gl.glLightfv(Gl.GL_LIGHT0, Gl.GL_DIFFUSE, light0_diff);
            Gl.glLightfv(Gl.GL_LIGHT0, Gl.GL_SPECULAR, light0_spec);

            Gl.glShadeModel(Gl.GL_SMOOTH);

            Gl.glClear(Gl.GL_DEPTH_BUFFER_BIT | Gl.GL_COLOR_BUFFER_BIT);
            // Without depth testing, the solid sphere's back faces could paint over its front
            // faces.
            Gl.glEnable(Gl.GL_DEPTH_TEST);
            Gl.glClearColor(0.0f, 0.0f, 0.0f, 0.0f);
            Gl.glEnable(Gl.GL_LIGHTING);
            Gl.glEnable(Gl.GL_LIGHT0);
        }

        private void glControl_Paint(object sender, PaintEventArgs e)
        {
            Gl.glClear(Gl.GL_COLOR_BUFFER_BIT | Gl.GL_DEPTH_BUFFER_BIT); // Clear color and depth buffers

            Gl.glPushMatrix();                    // Save the current transformation
            // The translation runs along the x axis after the 80° turn about y, so both spheres
            // sit on that turned axis.
            Gl.glRotated(80.0, 0.0, 1.0, 0.0);
            Gl.glTranslated(2, 0.0, 0.0);
            Gl.glLineWidth(1.5f);

            WireSphere(1.3f, 20, 20);  // Render the model (shape)

            // Moves from +2 to -2, placing the solid sphere opposite the wireframe one.
            Gl.glTranslated(-4, 0.0, 0.0);
            Sphere(1.3f, 20, 20);

            // Popping returns the modelview to the camera matrix, so transforms do not pile up
            // across repaints.
            Gl.glPopMatrix();            // Restore the old transform

            Gl.glFlush() ;               // Flush the GL graphics pipeline
            // Line width is persistent GL state, so it is set back to its default after drawing.
            Gl.glLineWidth(1.0f);
        }
        
        private void FormABCof3DGL_Resize(object sender, System.EventArgs e)
        {
            viewportW = ClientRectangle.Width;
            viewportH = ClientRectangle.Height;
            Gl.glViewport(0, 0, viewportW, viewportH);

            Gl.glMatrixMode(Gl.GL_PROJECTION);   // To operate on the projection matrix
            Gl.glLoadIdentity();                 // Reset projection matrix

            // The cases are ordered differently from initGl, but when both sides are equal the
            // ratio is 1 either way.
            if (viewportW < viewportH)
            {
                aspRatio = (double)viewportH / viewportW;
                Gl.glOrtho(-winX, winX, -winY * aspRatio, winY * aspRatio, -10.0, 10.0);
            }
            else
            {
                aspRatio = (double)viewportW / viewportH;
                Gl.glOrtho(-winX * aspRatio, winX * aspRatio, -winY, winY, -10.0, 10.0);
            }
            Gl.glMatrixMode(Gl.GL_MODELVIEW);    // To operate on model-view matrix
            Gl.glLoadIdentity();                 // Reset
            Glu.gluLookAt(2.0, 2.0, 2.0, 0.0, 0.0, 0.0, 0.0, 1.0, 0.0);

            // Repaints so the new projection shows at once.
            glControl.Refresh();
            this.Refresh();
        }

        // Sphere(): Render a sphere centered at the origin
        public void Sphere(double radius, int slices, int stacks)
        {
            // The quadric is created and deleted on each call, so no GLU object is kept between
            // frames.
            Glu.GLUquadric quad = Glu.gluNewQuadric(); // Quadric obj (need to create one)
            Glu.gluQuadricDrawStyle(quad, Glu.GLU_FILL); // solid sphere
            Glu.gluQuadricNormals(quad, Glu.GLU_SMOOTH); // smooth shaded
            Glu.gluSphere(quad, radius, slices, stacks); // Draw sphere
            Glu.gluDeleteQuadric(quad);                 // Release the quadric obj
        }
        public void WireSphere(double radius, int slices, int stacks)
        {
            Glu.GLUquadric quad = Glu.gluNewQuadric(); // Quadric obj (need to create one)
            Glu.gluQuadricDrawStyle(quad, Glu.GLU_LINE); // wire sphere
            Glu.gluQuadricNormals(quad, Glu.GLU_SMOOTH); // smooth shaded
            // The push and pop keep the 120° tilt local, so the caller's next translation is not
            // rotated by it.
            Gl.glPushMatrix();                    // Save the current transformation
            Gl.glRotated(120.0, 1.0, 0.0, 0.0);  // Rotation for tilted sphere
            Glu.gluSphere(quad, radius, slices, stacks); // Draw sphere
            Glu.gluDeleteQuadric(quad);                 // Release the quadric obj

            Gl.glPopMatrix();            // Restore the old transform
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            glControl = new Tao.Platform.Windows.SimpleOpenGlControl();
            this.SuspendLayout();
            // 
            // glControl
            // 
            glControl.AccumBits = ((byte)(0));
            glControl.AutoCheckErrors = false;
            glControl.AutoFinish = false;
            glControl.AutoMakeCurrent = true;
            glControl.AutoSwapBuffers = true;
            glControl.BackColor = System.Drawing.Color.Black;
            glControl.ColorBits = ((byte)(32));
            glControl.DepthBits = ((byte)(16));
            glControl.Dock = System.Windows.Forms.DockStyle.Fill;
            glControl.Enabled = false;
            glControl.Location = new System.Drawing.Point(0, 0);
            glControl.Name = "glControl";
            glControl.Size = new System.Drawing.Size(284, 262);
            glControl.StencilBits = ((byte)(0));
            glControl.TabIndex = 0;
            glControl.Paint += new System.Windows.Forms.PaintEventHandler(this.glControl_Paint);
            // 
            // FormABCof3DGL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.Controls.Add(this.glControl);
            this.Name = "FormABCof3DGL";
            this.Text = "FormABCof3DGL";
            this.Resize += new System.EventHandler(this.FormABCof3DGL_Resize);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
