/*
 * Serializable level made of a current value and a boost, used by AudioFeed as its InputLevel.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Model
{
    [DataContract(Namespace = "", Name = "Level")]
    public class Level
	{
		/// <summary>
		/// Holds the text "Levels", which is not the name of any member in this class.
		/// </summary>
		public const string D_se_Levels = "Levels";

		[DataMember(EmitDefaultValue = false)]
		public double CurrentValue { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public int CurrentBoost { get; set; }
	}
}
