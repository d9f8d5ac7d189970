using System.Linq;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.Types;

namespace Evvofen.ObvoRa.ConfigurationObjects
{
	/// <summary>
	/// The part of VACS that the first commit lacks: the backing fields the other parts use and the
	/// system settings IVacs names that no other part declares.
	/// </summary>
	public partial class VACS
	{
		private readonly IVacsFeatures _features = new VacsFeatures();
		private SoundcardTypes _soundcardType;
		private bool _requireSystemNumberUniqueness;

		public IVacsFeatures Features
		{
			get { return _features; }
		}

		public SoundcardTypes SoundcardType
		{
			get { return _soundcardType; }
			set
			{
				if (_soundcardType == value) return;
				_soundcardType = value;
				RaisePropertyChanged(() => SoundcardType);
			}
		}

		public bool RequireSystemNumberUniqueness
		{
			get { return _requireSystemNumberUniqueness; }
			set
			{
				if (_requireSystemNumberUniqueness == value) return;
				_requireSystemNumberUniqueness = value;
				RaisePropertyChanged(() => RequireSystemNumberUniqueness);
			}
		}

		/// <summary>
		/// The system's own action slots are those of its global actions.
		/// </summary>
		public void BuildActionSlots()
		{
			if (GlobalActions == null) return;
			foreach (var globalAction in GlobalActions.ToList())
				globalAction.BuildActionSlots();
		}
	}
}
