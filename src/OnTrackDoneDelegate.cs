/*
 * Declares a callback type that receives one raw pointer argument.
 */
using System;

internal delegate void OnTrackDoneDelegate(IntPtr p);
