/*
 * Wraps MessagePack with one shared set of options used by every call, so both ends read and write
 * the same layout. Plain classes go through the contractless resolver, while RemoteException is
 * routed to a nested formatter that writes a fixed three-element array and rebuilds the exception
 * from it.
 */
using MessagePack;
using MessagePack.Formatters;
using MessagePack.Resolvers;
using System;
using System.Collections.Generic;

namespace NetworkHandler.Common
{
    /// <summary>
    /// MessagePack without attributes: classes travel as maps of their public members, and an
    /// untyped read gives Dictionary&lt;object, object&gt; and object[] for them.
    /// </summary>
    public static class MessagePackSerializeHelper
    {
        /// <summary>
        /// The composite resolver asks the listed formatter first, so RemoteException never reaches
        /// the contractless resolver; every other type does.
        /// </summary>
        private static readonly MessagePackSerializerOptions options = MessagePackSerializerOptions.Standard.WithResolver(
            CompositeResolver.Create(new IMessagePackFormatter[] { new RemoteExceptionFormatter() }, new IFormatterResolver[] { ContractlessStandardResolver.Instance }));

        public static byte[] SerializeWithBinary(object data)
        {
            // A null value has no runtime type to ask for, so it is written as object, which gives
            // a single nil.
            return MessagePackSerializer.Serialize(data == null ? typeof(object) : data.GetType(), data, options);
        }

        public static byte[] SerializeToBinary(object data, Type type)
        {
            return MessagePackSerializer.Serialize(type, data, options);
        }

        /// <summary>
        /// A null type reads the payload untyped.
        /// </summary>
        public static object DeserializeFromBinary(byte[] raw, Type type)
        {
            return MessagePackSerializer.Deserialize(type ?? typeof(object), raw, options);
        }

        /// <summary>
        /// An exception has no settable members, so it travels as [message, error type, parameters].
        /// </summary>
        private class RemoteExceptionFormatter : IMessagePackFormatter<RemoteException>
        {
            public void Serialize(ref MessagePackWriter writer, RemoteException value, MessagePackSerializerOptions options)
            {
                if (value == null)
                {
                    writer.WriteNil();
                    return;
                }

                // The count of 3 must match the check in Deserialize and the three writes that
                // follow, in the same order.
                writer.WriteArrayHeader(3);
                writer.Write(value.Message);
                writer.Write((int)value.ErrorType);
                options.Resolver.GetFormatterWithVerify<Dictionary<RemoteErrorDataKey, string>>().Serialize(ref writer, value.ErrorParamaters, options);
            }

            public RemoteException Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
            {
                if (reader.TryReadNil())
                {
                    return null;
                }

                if (reader.ReadArrayHeader() != 3)
                {
                    throw new MessagePackSerializationException("Invalid RemoteException data");
                }

                // The constructor's string is read before the initializer runs, and the
                // initializer reads ErrorType and then the parameters, which keeps the write
                // order.
                return new RemoteException(reader.ReadString())
                {
                    ErrorType = (RemoteResultType)reader.ReadInt32(),
                    ErrorParamaters = options.Resolver.GetFormatterWithVerify<Dictionary<RemoteErrorDataKey, string>>().Deserialize(ref reader, options),
                };
            }
        }
    }
}
