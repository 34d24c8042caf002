/*
 * Hands out and caches XML serializers, one per requested type, backed by the pre-generated
 * serializer assembly that sits beside the model's own assembly. XmlSerializerCachedFactory looks
 * a type up in its dictionary and, on a miss, builds an XmlDataSerializer (or the generic
 * XmlDataSerializer<T>) and registers a serializer taken from that companion assembly. Each
 * XmlDataSerializer forwards every Serialize and Deserialize call to whichever XmlSerializer
 * ResolveSerializer returns. If none was registered, that serializer is built on first use from
 * the type and its XmlInclude types. Both classes guard their shared state with a
 * ReaderWriterLockSlim and use a check, upgrade, re-check pattern.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using Castle.Core.Logging;

namespace PRIRONOR.Certificates.Common.Utils
{

    /// <summary>
    /// Base serializer class with meta logic for resolving underlying xml serializer
    /// </summary>
    public class XmlDataSerializer : ISerializer, IDisposable
    {
        public ILogger Logger { get; set; } = NullLogger.Instance;

        /// <summary>
        /// The type is stored for ResolveSerializer, which uses it only if no serializer was
        /// registered before the first call.
        /// </summary>
        public XmlDataSerializer(Type type)
        {
            SerializationType = type;
        }

        /// <summary>
        /// Guards _serializer: RegisterSerializer replaces it under the write lock, and
        /// ResolveSerializer reads or lazily builds it under the upgradeable read lock.
        /// </summary>
        private readonly ReaderWriterLockSlim _lockSlim = new ReaderWriterLockSlim();
        /// <summary>
        /// Null until RegisterSerializer is called or ResolveSerializer first builds one.
        /// </summary>
        private XmlSerializer _serializer;

        
        public Type SerializationType { get; private set; }
        
        /// <summary>
        /// Caller is responsible to refresh dependent serializer
        /// </summary>
        /// <param name="serializer"> Xml serializer</param>
        public void RegisterSerializer(XmlSerializer serializer)
        {
            // Taking the write lock keeps the swap from interleaving with a lazy build in
            // ResolveSerializer.
            _lockSlim.EnterWriteLock();
            try
            {
                _serializer = serializer;
            }
            finally
            {
                _lockSlim.ExitWriteLock();
            }
        }

        /// <summary>
        /// If this instance of serializer has no serializer assigned,
        /// create instance of serializer including the types declared by XmlInclude.
        /// </summary>
        protected XmlSerializer ResolveSerializer()
        {
            // Only one thread can hold the upgradeable read lock at a time, so upgrading to the
            // write lock below cannot deadlock against another upgrader.
            _lockSlim.EnterUpgradeableReadLock();
            try
            {
                if (_serializer == null)
                {
                   
                    _lockSlim.EnterWriteLock();
                    
                    if (_serializer == null)
                    {
                        try
                        {
                            // Because inherit is true, XmlInclude attributes on base classes are
                            // also requested. Distinct ensures a type named on both a base and a
                            // derived class is passed to XmlSerializer only once.
                            var extraXmlTypes = SerializationType
                                .GetCustomAttributes(typeof(XmlIncludeAttribute), true)
                                .OfType<XmlIncludeAttribute>()
                                .Select(att => att.Type).Distinct().ToArray();
                            _serializer = new XmlSerializer(SerializationType, extraXmlTypes);
                        }
                        finally
                        {
                            _lockSlim.ExitWriteLock();
                        }
                    }
                }

                // Returns either the registered serializer or the one just built. Every public
                // call of this class goes through here.
                return _serializer;
            }
            finally
            {
                _lockSlim.ExitUpgradeableReadLock();
            }
        }

        /// <summary>
        /// These six explicit implementations resolve the serializer on each call. The first call
        /// therefore pays for a lazy build when nothing was registered.
        /// </summary>
        object ISerializer.Deserialize(XmlReader xmlReader)
        {
            return ResolveSerializer().Deserialize(xmlReader);
        }

        object ISerializer.Deserialize(TextReader textReader)
        {
            return ResolveSerializer().Deserialize(textReader);
        }

        object ISerializer.Deserialize(Stream stream)
        {
            return ResolveSerializer().Deserialize(stream);
        }

        void ISerializer.Serialize(TextWriter textWriter, object o)
        {
            ResolveSerializer().Serialize(textWriter, o);
        }

        void ISerializer.Serialize(Stream stream, object o)
        {
            ResolveSerializer().Serialize(stream, o);
        }

        void ISerializer.Serialize(XmlWriter xmlWriter, object o)
        {
            ResolveSerializer().Serialize(xmlWriter, o);
        }

        #region IDisposable Support

        // To detect redundant calls
        bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }
        public void Dispose()
        {
            Dispose(true);
        }

        #endregion

    }

    /// <summary>
    /// Fixes the serialization type to T and exposes typed overloads that cast the object-based
    /// results.
    /// </summary>
    public class XmlDataSerializer<T> : XmlDataSerializer, ISerializer<T>
    {
        public XmlDataSerializer() : base(typeof(T)) 
        {
        }

        public T Deserialize(XmlReader xmlReader)
        {
            // The cast throws InvalidCastException if the resolved serializer yields an object
            // that is not a T.
            return (T)(this as ISerializer).Deserialize(xmlReader);
        }

        public T Deserialize(TextReader textReader)
        {
            return (T)(this as ISerializer).Deserialize(textReader);
        }

        public T Deserialize(Stream stream)
        {
            return (T)(this as ISerializer).Deserialize(stream);
        }

        /// <summary>
        /// The T argument is passed on as object; the untyped path does the work.
        /// </summary>
        public void Serialize(TextWriter textWriter, T o)
        {
            (this as ISerializer).Serialize(textWriter, o);
        }

        public void Serialize(Stream stream, T o)
        {
            (this as ISerializer).Serialize(stream, o);
        }

        public void Serialize(XmlWriter xmlWriter, T o)
        {
            (this as ISerializer).Serialize(xmlWriter, o);
        }
        
    }

    public class XmlSerializerCachedFactory : ISerializerFactory
    {
        /// <summary>
        /// Keyed by the requested type. A value may be a plain XmlDataSerializer or an
        /// XmlDataSerializer&lt;T&gt;, depending on which Create method first filled the key.
        /// </summary>
        private readonly Dictionary<Type, XmlDataSerializer> _serializers = new Dictionary<Type, XmlDataSerializer>();
        private readonly ReaderWriterLockSlim _lockSlim = new ReaderWriterLockSlim();
        
        public ILogger Logger { get; set; } = NullLogger.Instance;
        /// <summary>
        /// The cast holds because the generic lookup only returns instances that implement
        /// ISerializer&lt;T&gt;.
        /// </summary>
        public ISerializer<T> CreateSerializerFor<T>()
        {
            return (ISerializer<T>)FindOrCreateSerializer<T>();
        }

        public ISerializer CreateSerializer(Type type)
        {
            return FindOrCreateSerializer(type);
        }

        private XmlDataSerializer FindOrCreateSerializer(Type serializationType)
        {
            _lockSlim.EnterUpgradeableReadLock();

            try
            {
                // On a miss the write lock is taken and the dictionary is read again before
                // anything is built.
                if (!_serializers.TryGetValue(serializationType, out var serializer))
                {
                    _lockSlim.EnterWriteLock();

                    // re-read, can be added in mean time
                    if (!_serializers.TryGetValue(serializationType, out serializer))
                    {
                        try
                        {
                            serializer = GetXmlSerializerInternal(serializationType);
                            // Add cannot meet a duplicate key here, because presence was
                            // re-checked under the write lock.
                            _serializers.Add(serializationType, serializer);
                        }
                        finally
                        {
                            _lockSlim.ExitWriteLock();
                        }
                    }
                }

                return serializer;
            }
            finally
            {
                _lockSlim.ExitUpgradeableReadLock();
            }
        }

        private XmlDataSerializer FindOrCreateSerializer<T>()
        {
            _lockSlim.EnterUpgradeableReadLock();
            var type = typeof(T);
            try
            {
                _serializers.TryGetValue(type, out var s);
                // An entry made by CreateSerializer(Type) is non-generic and fails this test. It
                // is then replaced by an XmlDataSerializer<T>, which still serves later untyped
                // lookups because it derives from XmlDataSerializer.
                if (!(s is ISerializer<T>))
                {
                    _lockSlim.EnterWriteLock();
                    _serializers.TryGetValue(type, out s);
                    if (!(s is ISerializer<T>))
                    {
                        try
                        {
                            s = GetXmlSerializerInternal<T>();
                            // The indexer is used instead of Add so that an existing non-generic
                            // entry for the same type is overwritten.
                            _serializers[type] = s;
                        }
                        finally
                        {
                            _lockSlim.ExitWriteLock();
                        }
                    }
                }

                return s;
            }
            finally
            {
                _lockSlim.ExitUpgradeableReadLock();
            }
        }

        private XmlDataSerializer<T> GetXmlSerializerInternal<T>()
        {
            var serializer = new XmlDataSerializer<T>();
            // Registering the pre-generated serializer up front means ResolveSerializer never
            // falls back to building one from XmlInclude attributes.
            serializer.RegisterSerializer(CreateSerializerInternal(typeof(T)));
            return serializer;
        }

        private XmlDataSerializer GetXmlSerializerInternal(Type serializationType)
        {
            var serializer = new XmlDataSerializer(serializationType);
            serializer.RegisterSerializer(CreateSerializerInternal(serializationType));
            return serializer;
        }

        private XmlSerializer CreateSerializerInternal(Type serializationType)
        {
            try
            {
                Logger.Debug($"Creating serializer for {serializationType}");
                var name = serializationType.Assembly.GetName();
                // The companion assembly name keeps the full name and appends ".XmlSerializers" to
                // the simple name. For example, "Model, Culture=neutral, PublicKeyToken=null"
                // becomes "Model.XmlSerializers, Culture=neutral, PublicKeyToken=null".
                var serializerTypes = System.Reflection.Assembly.Load(name.FullName.Replace(name.Name, name.Name + ".XmlSerializers")).GetTypes();

                var baseSerializerType = typeof(XmlSerializerImplementation);
                // The first type assignable to XmlSerializerImplementation is instantiated; First
                // throws if no such type exists. GetSerializer returns null for types the
                // generated assembly does not cover, which the next check turns into an exception.
                var serializer = ((XmlSerializerImplementation) Activator.CreateInstance(serializerTypes.First(x => baseSerializerType.IsAssignableFrom(x)))).GetSerializer(serializationType);

                if (serializer == null)
                {
                    throw new InvalidOperationException("Unable to get serializer from XmlSerializerImplementation for " + serializationType.AssemblyQualifiedName);
                }
                Logger.Debug($"Creating serializer for {serializationType} created. Type {serializer.GetType().FullName}");
                return serializer;
            }
            catch (Exception e)
            {
                // Every failure lands here: a load error, no implementation type, or the
                // null-serializer exception above. Each is logged and rethrown as an
                // InvalidOperationException wrapping the cause.
                Logger.Error($"Unable to create serializer for {serializationType}", e);
                throw new InvalidOperationException("Problem loading serializers assembly for ACC model.", e);
            }
        }
    }
}
