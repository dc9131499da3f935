/*
 * Wraps one pooled value with a stopwatch started at construction and a callback to its pool.
 * Disposing hands the wrapper back through that callback instead of freeing the value. Expiry
 * latches, so once the elapsed time exceeds the lifetime, IsExpired stays true.
 */
using System;
using System.Diagnostics;

internal class PooledItem<T> : IDisposable
{
    private readonly Action<PooledItem<T>> _returnToPool;
    private readonly TimeSpan _lifetime;
    private bool _expired;
    private readonly T _value;
    private readonly Stopwatch _stopwatch;

    public T Value
    {
        get
        {
            return _value;
        }
    }

    internal bool IsExpired
    {
        get
        {
            if (_expired)
            {
                return true;
            }
            // The comparison is strict, so an item exactly at its lifetime still counts as live.
            _expired = _stopwatch.Elapsed > _lifetime;
            return _expired;
        }
    }

    internal PooledItem(T value, Action<PooledItem<T>> returnToPool, TimeSpan lifetime)
    {
        _returnToPool = returnToPool;
        _lifetime = lifetime;
        _value = value;
        _stopwatch = new Stopwatch();
        _stopwatch.Start();
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
        if (disposing)
        {
            _returnToPool(this);
        }
    }
}
