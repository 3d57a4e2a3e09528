// Stand-in for the capture module opengl32.dll, the native interceptor that is loaded into the
// OpenGL program, sends OGLI_START and OGLI_FINISH to the window and writes the DWF file and
// ResultCaptured.xml. That module is an engine of its own and is not rebuilt here: this library
// holds no capture code and carries only the module's version, which the window compares with
// its own before a capture.
[assembly: System.Reflection.AssemblyFileVersion("1, 0, 0, 0")]
