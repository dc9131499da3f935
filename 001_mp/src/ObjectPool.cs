/*
 * Keeps reusable instances on a concurrent stack and hands them out wrapped in PooledItem, each
 * with its own lifetime clock. Disposing a wrapper calls Return, which pushes a live item back or
 * releases an expired one. Rent pops until it finds a live item and builds a new one when the
 * stack runs dry or the pool is disposed.
 */
using System;
using System.Collections.Concurrent;

internal class ObjectPool<T> : IDisposable where T : class
{
    private readonly Func<T> _factory;
    private readonly Action<T> _release;
    private readonly TimeSpan _lifetime;
    private readonly ConcurrentStack<PooledItem<T>> _items;
    private bool _disposed;

    public ObjectPool(Func<T> factory, Action<T> release, TimeSpan? lifetime = null)
    {
        _factory = factory;
        _release = release;
        // A null lifetime means one hour; with 30 minutes, an item is expired once its clock
        // passes 30 minutes.
        _lifetime = lifetime.HasValue ? lifetime.GetValueOrDefault() : TimeSpan.FromHours(1d);
        _items = new ConcurrentStack<PooledItem<T>>();
    }

    public int Count
    {
        get
        {
            return _items.Count;
        }
    }

    public PooledItem<T> Rent()
    {
        PooledItem<T> item;
        while (!_disposed && _items.TryPop(out item))
        {
            if (!item.IsExpired)
            {
                return item;
            }
            // Dispose routes back through Return, which sees the item as expired and passes its
            // value to the release action.
            item.Dispose();
        }
        return new PooledItem<T>(_factory(), Return, _lifetime);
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
            _disposed = true;
            PooledItem<T>[] items = _items.ToArray();
            foreach (PooledItem<T> item in items)
            {
                _release(item.Value);
            }
        }
    }

    private void Return(PooledItem<T> item)
    {
        if (item.IsExpired)
        {
            _release(item.Value);
            return;
        }
        if (!_disposed)
        {
            _items.Push(item);
        }
    }
}
