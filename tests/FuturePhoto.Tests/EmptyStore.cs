using System.IO.IsolatedStorage;
using System.Runtime.CompilerServices;
using Xunit;

// The tests share isolated storage and the library's static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FuturePhoto.Tests
{
    internal static class EmptyStore
    {
        [ModuleInitializer]
        internal static void Remove()
        {
            IsolatedStorageFile.GetUserStoreForApplication().Remove();
        }
    }
}
