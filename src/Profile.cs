/*
 * Plain data holder for a profile's names, image path and identifier, without change notification.
 */
namespace Meltazo
{
    public class Profile
    {
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string ImagePath { get; set; }
        public string ProfileName { get; set; }
        public string ProfileID { get; set; }
    }
}
