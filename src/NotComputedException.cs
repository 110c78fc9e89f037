using System;

/// <summary>
/// Exception thrown when attempting to use a result that hasn't yet been computed. Typically thrown when planning to invoke the slave thread in asynchronous operations.
/// </summary>
[Serializable]
public class NotComputedException : Exception
{
    /// <inheritdoc cref="Exception"/>
    public NotComputedException() : base() { }
    /// <inheritdoc cref="Exception"/>
    public NotComputedException(string message) : base(message) { }
    /// <inheritdoc cref="Exception"/>
    public NotComputedException(string message, Exception inner) : base(message, inner) { }
    /// <inheritdoc cref="Exception"/>
    protected NotComputedException(System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
}
