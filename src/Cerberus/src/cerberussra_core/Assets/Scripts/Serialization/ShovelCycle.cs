/*
 * Defines XML-mapped records for a shovel cycle, its list of load subcycles and its per-cell truck
 * filling numbers. XmlArray, XmlArrayItem and XmlElement attributes fix the element names. Scalar
 * values stay strings exactly as written in the XML, so no number parsing happens here. The
 * ToString overrides give one-line text for logs.
 */
namespace TellaDor.Serialization
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Serialization;

    public class ShovelCycle
    {
        /// <summary>
        /// Read from a LOAD_SUBCYCLES wrapper holding one LOAD_SUBCYCLE element per entry.
        /// </summary>
        [XmlArray("LOAD_SUBCYCLES")]
        [XmlArrayItem("LOAD_SUBCYCLE")]
        public List<LoadSubcycle> LoadSubcycles;

        [XmlArray("TRUCK_CELLS_FILLING")]
        [XmlArrayItem("TRUCK_CELL_FILLING")]
        public List<int> TruckCellsFilling;

		[XmlElement("ID")]
		public string Id { get; set; }
		
		[XmlElement("LOAD")]
		public string Load { get; set; }
		
		[XmlElement("TIME")]
		public string Time { get; set; }
		
		/// <summary>
		/// The element name is the mixed-case "Distance", unlike the upper-case names beside it,
		/// and the XML must match that casing exactly.
		/// </summary>
		[XmlElement("Distance")]
		public string Distance { get; set; }

		/// <summary>
		/// Both lists start empty, so ToString on a new instance joins empty lists instead of
		/// hitting null.
		/// </summary>
		public ShovelCycle ()
		{
			LoadSubcycles = new List<LoadSubcycle>();
			TruckCellsFilling = new List<int>();
		}

        /// <summary>
        /// Subcycles are joined with commas and no brackets, while cell filling is bracketed; for
        /// example, cells 3 and 5 give "TruckCellsFilling=[3,5]]".
        /// </summary>
        public override string ToString()
        {
            return "[ShovelCycle: Id=" + Id + 
				", Load=" + Load +
				", Time=" + Time +
				", Distance=" + Distance +
				", LoadSubcycles=" + string.Join(",", LoadSubcycles.ToArray().Select(x => x.ToString())) +
				", TruckCellsFilling=[" + string.Join(",", TruckCellsFilling.ToArray().Select(x => x.ToString())) + "]]";
        }
    }

    public class LoadSubcycle
    {
		[XmlElement("ID")]
		public string Id { get; set; }
		
		[XmlElement("LOAD")]
		public string Load { get; set; }
		
		[XmlElement("PERCENT_LOAD")]
		public string PercentLoad { get; set; }
		
		[XmlElement("TIME")]
		public string Time { get; set; }

		[XmlElement("DISTANCE")]
		public string Distance { get; set; }

		[XmlElement("SECURITY_ERRORS")]
		public string SecurityErrors { get; set; }

		[XmlElement("EFFICIENCY_ERRORS")]
		public string EfficiencyErrors { get; set; }

		public override string ToString()
		{
			return "[Goal: Id=" + Id + 
				", Load=" + Load +
				", PercentLoad=" + PercentLoad +
				", Time=" + Time +
				", Distance=" + Distance +
				", SecurityErrors=" + SecurityErrors +
				", EfficiencyErrors=" + EfficiencyErrors +
				"]";
		}
    }
}
