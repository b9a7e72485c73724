// Stand-in of ATL's CString: a 4-byte slot that points to NUL-terminated UTF-16 characters on
// the native heap; a zero slot is the empty string.
using System;

internal unsafe partial class Module1
{
    private static char* emptyString;

    private static int CStringLength(char* text)
    {
        int length = 0;
        while (text[length] != '\0')
            length++;
        return length;
    }

    private static void SetCString(ATL.af* target, char* text, int length)
    {
        char* old = (char*)*(uint*)target;
        uint copy = 0;
        if (length > 0)
        {
            char* chars = (char*)@new((uint)(length + 1) * 2u);
            Buffer.MemoryCopy(text, chars, length * 2L, length * 2L);
            copy = (uint)chars;
        }
        *(uint*)target = copy;
        if (old != null)
            delete(old, (uint)(CStringLength(old) + 1) * 2u);
    }

    /// <summary>
    /// Assigns a managed string; null or "" leaves the string empty.
    /// </summary>
    internal static void SetCString(ATL.af* target, string value)
    {
        fixed (char* text = value ?? "")
            SetCString(target, text, (value ?? "").Length);
    }

    internal static ATL.af* AssignCString(ATL.af* target, ATL.af* source)
    {
        if (target != source)
        {
            char* text = GetString((ATL.ah*)source);
            SetCString(target, text, CStringLength(text));
        }
        return target;
    }

    internal static char* GetString(ATL.ah* text)
    {
        if (*(uint*)text != 0)
            return (char*)*(uint*)text;
        if (emptyString == null)
            emptyString = (char*)@new(2);
        return emptyString;
    }

    internal static void DestroyCString(ATL.af* text) => SetCString(text, null, 0);

    internal static bool IsCStringEmpty(ATL.ah* text) => *GetString(text) == '\0';

    internal static void EmptyCString(ATL.ah* text) => DestroyCString((ATL.af*)text);

    /// <summary>
    /// Ordinal comparison, as wcscmp: negative, zero or positive.
    /// </summary>
    internal static int CompareCString(ATL.af* text, char* other) => Math.Sign(string.CompareOrdinal(new string(GetString((ATL.ah*)text)), new string(other)));
}
