/*
 * Plain holder of a person's profile fields. All of them are strings, and the date of birth is not
 * parsed.
 */
namespace DraveRix.Models
{
    public class PersonalInfoMode
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public string Gender { get; set; }

        public string Region { get; set; }

        public string DateOfBirth { get; set; }
    }
}
