// Stand-in for Akavache: BlobCache.InMemory and BlobCache.LocalMachine, both kept in memory for the life of
// the process, objects stored as JSON so each read gives a fresh copy.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Akavache
{
    public interface IBlobCache
    {
        IObservable<Unit> Insert(string key, string json);
        IObservable<string> Get(string key);
        IObservable<Unit> Invalidate(string key);
        IObservable<Unit> InvalidateAll();
    }

    public class InMemoryBlobCache : IBlobCache
    {
        private readonly ConcurrentDictionary<string, string> _entries = new ConcurrentDictionary<string, string>();

        public IObservable<Unit> Insert(string key, string json)
        {
            _entries[key] = json;
            return Observable.Return(Unit.Default);
        }

        public IObservable<string> Get(string key) => _entries.TryGetValue(key, out var json)
            ? Observable.Return(json)
            : Observable.Throw<string>(new KeyNotFoundException("The given key '" + key + "' was not present in the cache."), TaskPoolScheduler.Default);

        public IObservable<Unit> Invalidate(string key)
        {
            _entries.TryRemove(key, out _);
            return Observable.Return(Unit.Default);
        }

        public IObservable<Unit> InvalidateAll()
        {
            _entries.Clear();
            return Observable.Return(Unit.Default);
        }
    }

    public static class BlobCache
    {
        public static string ApplicationName { get; set; }
        public static IBlobCache InMemory { get; } = new InMemoryBlobCache();
        public static IBlobCache LocalMachine { get; } = new InMemoryBlobCache();

        // Empties both caches (the process keeps running, so tests start clean with it).
        public static Task Shutdown()
        {
            InMemory.InvalidateAll();
            LocalMachine.InvalidateAll();
            return Task.CompletedTask;
        }
    }

    public static class JsonSerializationMixin
    {
        public static IObservable<Unit> InsertObject<T>(this IBlobCache cache, string key, T value) =>
            cache.Insert(key, JsonConvert.SerializeObject(value));

        public static IObservable<T> GetObject<T>(this IBlobCache cache, string key) =>
            cache.Get(key).Select(JsonConvert.DeserializeObject<T>);
    }
}
