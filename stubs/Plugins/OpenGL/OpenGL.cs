// Stand-in for the OpenGL wrapper plug-in the canvases call: nothing is drawn; it hands out program
// ids, tracks the bound program and keeps the uniforms each program is given.
using System.Collections.Generic;
using UnityEngine;

public static class OpenGL
{
    public enum eGetPName
    {
        CurrentProgram
    }

    private static readonly Dictionary<uint, Dictionary<string, Vector4>> s_Uniforms = new Dictionary<uint, Dictionary<string, Vector4>>();
    private static uint s_CurrentProgram;

    /// <summary>A new program, with no uniforms yet.</summary>
    public static uint CreateProgram()
    {
        uint program = (uint)s_Uniforms.Count + 1;
        s_Uniforms[program] = new Dictionary<string, Vector4>();
        return program;
    }

    public static void GetIntegerv(eGetPName name, out int value)
    {
        value = (int)s_CurrentProgram;
    }

    public static void UseProgram(uint program)
    {
        s_CurrentProgram = program;
    }

    public static void Uniform4fv(uint program, string name, int count, Vector4 value)
    {
        if (s_Uniforms.ContainsKey(program))
            s_Uniforms[program][name] = value;
    }

    /// <summary>False when the program was never given that uniform.</summary>
    public static bool GetUniform(uint program, string name, out Vector4 value)
    {
        value = default(Vector4);
        return s_Uniforms.ContainsKey(program) && s_Uniforms[program].TryGetValue(name, out value);
    }
}
