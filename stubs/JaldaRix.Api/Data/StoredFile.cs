// Stand-in for the JaldaRix backend (not the real one): an uploaded file or a made report, kept in memory.
namespace JaldaRix.Api.Data
{
    public class StoredFile
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public byte[] Bytes { get; set; }
    }
}
