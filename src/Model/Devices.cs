namespace Telegreeting.Model
{
    /// <summary>
    /// A voice gateway the program has logged in to, as stored in the devices table
    /// </summary>
    public class Devices
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public string Type { get; set; }
        public string Password { get; set; }
    }
}
