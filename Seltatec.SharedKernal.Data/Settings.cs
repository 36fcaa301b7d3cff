/*
 * Holds configurable settings; DefaultPageSize stays zero unless something assigns it.
 */
namespace Seltatec.SharedKernal.Data
{
    public class Settings
    {
        public int DefaultPageSize { get; set; }
    }
}
