/*
 * Records every Unity log message from construction until Dispose, keeping plain logs as-is and
 * prefixing all others with their type, for substring checks by Has.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public sealed class LogCapture : IDisposable
{
    public readonly List<string> Lines = new List<string>();
    public LogCapture() { Application.logMessageReceived += OnLog; }
    void OnLog(string text, string stack, LogType type) => Lines.Add(type == LogType.Log ? text : type + ": " + text);
    public bool Has(string part) => Lines.Exists(l => l.Contains(part));
    public void Dispose() { Application.logMessageReceived -= OnLog; }
}
