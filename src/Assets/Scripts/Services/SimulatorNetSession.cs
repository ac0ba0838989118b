/*
 * A simulator found on the network, with its IP, its student and a list of text fields. ToString
 * needs Student to be set.
 */
namespace TellaDor.Services
{
    public class SimulatorNetSession
    {
        public string Ip { get; private set; }
        public IStudent Student { get; private set; }
        public string[] Fields { get; private set; }

        public SimulatorNetSession(string ip, string field, IStudent student, params string[] fields)
        {
            Ip = ip;
            Student = student;
            // Example: field "a" with fields "b" and "c" gives ["a","b","c"]. With no extra
            // fields, the array has one item.
            Fields = new string[fields.Length + 1];
            Fields[0] = field;
            fields.CopyTo(Fields, 1);
        }

        public override string ToString()
        {
            return Ip + " (" + Student.Name + "): " + string.Join(", ", Fields);
        }
    }
}
