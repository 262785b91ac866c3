/*
 * Saves an object graph to a file with BinaryFormatter and reads it back. Serialize first copies
 * any existing file aside, then overwrites the file, puts the copy back if writing throws, and
 * finally removes the copy, reporting success as a bool. DeSerialize opens the file and gives a
 * fresh formatter an ExpectedTypesBinder built from the requested type, so each type named in the
 * stream is checked before it is created. Any failure is logged and becomes default(T).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

namespace DalsaVo.Serializ
{
    public class SerializObject
    {
        /// <summary>
        /// Shared by every Serialize call; DeSerialize builds its own formatter each time instead,
        /// so that it can carry a binder for the requested type.
        /// </summary>
        private static BinaryFormatter helper = new BinaryFormatter();

        public static bool Serialize(string fileName, object obj)
        {
            bool ret = true;
            string bakFile = string.Empty;
            try
            {
                //格式化前先备份文件
                if (File.Exists(fileName))
                {
                    // The copy goes to a file named .bak in the target's directory and is
                    // overwritten on each call, so it holds only the latest earlier content.
                    bakFile = Path.Combine(Path.GetDirectoryName(fileName), ".bak");
                    File.Copy(fileName, bakFile, true);
                }

                // FileMode.Create truncates the existing file, which is why the copy has to be
                // made before this point.
                using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                {
                    helper.Serialize(stream, obj);
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                // bakFile is still empty when there was no earlier file, so in that case nothing
                // is restored.
                if (File.Exists(bakFile))//如果格式化中发生异常，则恢复格式化前的文件
                {
                    File.Copy(bakFile, fileName, true);
                }

                ret = false;
            }

            // Runs after both success and failure, so the backup is removed once the call no
            // longer needs it.
            if (File.Exists(bakFile))
            {
                File.Delete(bakFile);
            }
            return ret;
        }

        public static T DeSerialize<T>(string fileName)
        {
            if (!string.IsNullOrWhiteSpace(fileName))
            {
                try
                {
                    using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                    {
                        // The binder throws SerializationException for any type it rejects, and
                        // the catch below handles it, so a rejected file gives default(T) instead
                        // of an exception.
                        return (T)new BinaryFormatter { Binder = new ExpectedTypesBinder(typeof(T)) }.Deserialize(stream);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Exception(fileName, ex);
                }
            }
            // Also reached for a null or blank file name, where no file is opened at all.
            return default(T);
        }

        /// <summary>
        /// Lets a file name only types of this library or of the assemblies that the expected type
        /// names, plain values, and arrays and collections of these, so a replaced file
        /// cannot have other classes built.
        /// </summary>
        private class ExpectedTypesBinder : SerializationBinder
        {
            /// <summary>
            /// Starts with this library's own assembly, and the constructor adds the assemblies
            /// named by the expected type.
            /// </summary>
            private readonly HashSet<Assembly> expected = new HashSet<Assembly> { typeof(SerializObject).Assembly };

            public ExpectedTypesBinder(Type type)
            {
                addAssemblies(type);
            }

            /// <summary>
            /// Recurses through array element types and generic arguments. For example,
            /// List&lt;Foo[]&gt; adds Foo's assembly. The core library that holds object is never
            /// added, so core types pass only through the explicit rules in isAllowed.
            /// </summary>
            private void addAssemblies(Type type)
            {
                if (type.HasElementType)
                    addAssemblies(type.GetElementType());
                foreach (Type argument in type.GetGenericArguments())
                    addAssemblies(argument);
                if (type.Assembly != typeof(object).Assembly)
                    expected.Add(type.Assembly);
            }

            public override Type BindToType(string assemblyName, string typeName)
            {
                // A type or assembly that cannot be resolved gives null here and is rejected the
                // same way as a disallowed type.
                Type type = Type.GetType(typeName + ", " + assemblyName);
                if (type == null || !isAllowed(type))
                    throw new SerializationException(string.Format("{0} is not allowed in this file", typeName));
                return type;
            }

            /// <summary>
            /// Arrays are judged by their element type, and generics by their definition and by
            /// every argument. So Dictionary&lt;string, int&gt; passes, but a generic collection
            /// holding a type from outside the expected assemblies fails. Non-generic types pass
            /// when they come from an expected assembly or from System.Collections, or when they
            /// are among the listed plain values. Any enum passes, whatever its assembly.
            /// </summary>
            private bool isAllowed(Type type)
            {
                if (type.IsArray)
                    return isAllowed(type.GetElementType());
                if (type.IsGenericType)
                {
                    Type definition = type.GetGenericTypeDefinition();
                    return (definition.Namespace == "System.Collections.Generic" || definition == typeof(Nullable<>) || isOwn(definition))
                        && type.GetGenericArguments().All(isAllowed);
                }
                return isOwn(type) || type.Namespace == "System.Collections" || type.IsPrimitive || type.IsEnum || type == typeof(object) || type == typeof(string)
                    || type == typeof(decimal) || type == typeof(DateTime) || type == typeof(TimeSpan) || type == typeof(Guid);
            }

            private bool isOwn(Type type)
            {
                return expected.Contains(type.Assembly);
            }
        }
    }
}
