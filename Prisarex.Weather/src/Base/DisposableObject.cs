namespace Prisarex.Weather.Base;

/// <summary>
/// Runs OnDisposing once, on the first Dispose.
/// </summary>
public abstract class DisposableObject : IDisposable
{
    private bool _disposed;

    public void Dispose()
    {
        if (_disposed)
            return;

        _disposed = true;
        OnDisposing();
        GC.SuppressFinalize(this);
    }

    protected virtual void OnDisposing()
    {
    }
}
