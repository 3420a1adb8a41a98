// Stand-in for the OpenGLES wrapper of Windows Mobile, which cannot be had here: only the
// members that EggTimer calls, each handed on to the EGL and OpenGL ES 1.x of Mesa.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace OpenGLES
{
	public struct EGLDisplay { IntPtr handle; }
	public struct EGLSurface { IntPtr handle; }
	public struct EGLConfig { IntPtr handle; }

	public struct EGLContext
	{
		IntPtr handle;
		/// <summary>EGL_NO_CONTEXT</summary>
		public static readonly EGLContext None = new EGLContext();
	}

	public struct EGLNativeDisplayType
	{
		IntPtr display;
		/// <summary>
		/// The display of the control: EGL_DEFAULT_DISPLAY, the X server that the form is on.
		/// </summary>
		public EGLNativeDisplayType(Control control)
		{
			display = IntPtr.Zero;
		}
	}

	public static class egl
	{
		const string Lib = "libEGL.so.1";

		public const int RED_SIZE = 0x3024;
		public const int GREEN_SIZE = 0x3023;
		public const int BLUE_SIZE = 0x3022;
		public const int DEPTH_SIZE = 0x3025;
		public const int STENCIL_SIZE = 0x3026;
		public const int SURFACE_TYPE = 0x3033;
		public const int WINDOW_BIT = 0x0004;
		public const int DONT_CARE = -1;
		public const int NONE = 0x3038;

		[DllImport(Lib, EntryPoint = "eglGetDisplay")]
		public static extern EGLDisplay GetDisplay(EGLNativeDisplayType display);
		[DllImport(Lib, EntryPoint = "eglInitialize")]
		public static extern bool Initialize(EGLDisplay dpy, out int major, out int minor);
		[DllImport(Lib, EntryPoint = "eglChooseConfig")]
		public static extern bool ChooseConfig(EGLDisplay dpy, int[] attribList, [Out] EGLConfig[] configs, int configSize, out int numConfig);
		[DllImport(Lib, EntryPoint = "eglCreateWindowSurface")]
		public static extern EGLSurface CreateWindowSurface(EGLDisplay dpy, EGLConfig config, IntPtr window, int[] attribList);
		[DllImport(Lib, EntryPoint = "eglCreateContext")]
		public static extern EGLContext CreateContext(EGLDisplay dpy, EGLConfig config, EGLContext shareContext, int[] attribList);
		[DllImport(Lib, EntryPoint = "eglMakeCurrent")]
		public static extern bool MakeCurrent(EGLDisplay dpy, EGLSurface draw, EGLSurface read, EGLContext ctx);
		[DllImport(Lib, EntryPoint = "eglSwapBuffers")]
		public static extern bool SwapBuffers(EGLDisplay dpy, EGLSurface surface);
		[DllImport(Lib, EntryPoint = "eglDestroySurface")]
		public static extern bool DestroySurface(EGLDisplay dpy, EGLSurface surface);
		[DllImport(Lib, EntryPoint = "eglDestroyContext")]
		public static extern bool DestroyContext(EGLDisplay dpy, EGLContext ctx);
		[DllImport(Lib, EntryPoint = "eglTerminate")]
		public static extern bool Terminate(EGLDisplay dpy);
	}

	public static class gl
	{
		const string Lib = "libGLESv1_CM.so.1";

		[DllImport(Lib, EntryPoint = "glShadeModel")]
		public static extern void ShadeModel(uint mode);
		[DllImport(Lib, EntryPoint = "glClearColor")]
		public static extern void ClearColor(float red, float green, float blue, float alpha);
		[DllImport(Lib, EntryPoint = "glClearDepthf")]
		public static extern void ClearDepthf(float depth);
		[DllImport(Lib, EntryPoint = "glDepthFunc")]
		public static extern void DepthFunc(uint func);
		[DllImport(Lib, EntryPoint = "glAlphaFunc")]
		public static extern void AlphaFunc(uint func, float reference);
		[DllImport(Lib, EntryPoint = "glEnable")]
		public static extern void Enable(uint cap);
		[DllImport(Lib, EntryPoint = "glDisable")]
		public static extern void Disable(uint cap);
		[DllImport(Lib, EntryPoint = "glEnableClientState")]
		public static extern void EnableClientState(uint array);
		[DllImport(Lib, EntryPoint = "glFrustumf")]
		public static extern void Frustumf(float left, float right, float bottom, float top, float zNear, float zFar);
		[DllImport(Lib, EntryPoint = "glOrthof")]
		public static extern void Orthof(float left, float right, float bottom, float top, float zNear, float zFar);
		[DllImport(Lib, EntryPoint = "glViewport")]
		public static extern void Viewport(int x, int y, int width, int height);
		[DllImport(Lib, EntryPoint = "glMatrixMode")]
		public static extern void MatrixMode(uint mode);
		[DllImport(Lib, EntryPoint = "glLoadIdentity")]
		public static extern void LoadIdentity();
		[DllImport(Lib, EntryPoint = "glPushMatrix")]
		public static extern void PushMatrix();
		[DllImport(Lib, EntryPoint = "glPopMatrix")]
		public static extern void PopMatrix();
		[DllImport(Lib, EntryPoint = "glTranslatef")]
		public static extern void Translatef(float x, float y, float z);
		[DllImport(Lib, EntryPoint = "glRotatef")]
		public static extern void Rotatef(float angle, float x, float y, float z);
		[DllImport(Lib, EntryPoint = "glBindTexture")]
		public static extern void BindTexture(uint target, uint texture);
		[DllImport(Lib, EntryPoint = "glVertexPointer")]
		public static extern void VertexPointer(int size, uint type, int stride, IntPtr pointer);
		[DllImport(Lib, EntryPoint = "glTexCoordPointer")]
		public static extern void TexCoordPointer(int size, uint type, int stride, IntPtr pointer);
		[DllImport(Lib, EntryPoint = "glDrawArrays")]
		public static extern void DrawArrays(uint mode, int first, int count);
		[DllImport(Lib, EntryPoint = "glClear")]
		public static extern void Clear(uint mask);

		[DllImport(Lib, EntryPoint = "glGenTextures")]
		internal static extern void GenTextures(int n, out uint texture);
		[DllImport(Lib, EntryPoint = "glTexParameteri")]
		internal static extern void TexParameteri(uint target, uint pname, int param);
		[DllImport(Lib, EntryPoint = "glTexImage2D")]
		internal static extern void TexImage2D(uint target, int level, int internalFormat, int width, int height, int border, uint format, uint type, byte[] pixels);
	}

	public class Texture
	{
		const uint GL_TEXTURE_2D = 0x0DE1, GL_TEXTURE_MIN_FILTER = 0x2801, GL_LINEAR = 0x2601;
		const uint GL_RGBA = 0x1908, GL_UNSIGNED_BYTE = 0x1401;

		uint name;

		/// <summary>
		/// The GL texture name, for gl.BindTexture
		/// </summary>
		public uint Name
		{
			get { return name; }
		}

		/// <summary>
		/// Loads an image into a new GL texture; without transparent its alpha is made opaque.
		/// </summary>
		public static Texture LoadStream(Stream stream, bool transparent)
		{
			using (Bitmap bitmap = new Bitmap(stream))
			{
				BitmapData data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height),
					ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
				byte[] pixels = new byte[bitmap.Width * bitmap.Height * 4];
				Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
				bitmap.UnlockBits(data);
				// GDI+ keeps BGRA, GL takes RGBA
				for (int i = 0; i < pixels.Length; i += 4)
				{
					byte blue = pixels[i];
					pixels[i] = pixels[i + 2];
					pixels[i + 2] = blue;
					if (!transparent)
					{
						pixels[i + 3] = 255;
					}
				}

				Texture texture = new Texture();
				gl.GenTextures(1, out texture.name);
				gl.BindTexture(GL_TEXTURE_2D, texture.name);
				gl.TexParameteri(GL_TEXTURE_2D, GL_TEXTURE_MIN_FILTER, (int)GL_LINEAR);
				gl.TexImage2D(GL_TEXTURE_2D, 0, (int)GL_RGBA, bitmap.Width, bitmap.Height, 0, GL_RGBA, GL_UNSIGNED_BYTE, pixels);
				return texture;
			}
		}
	}
}
