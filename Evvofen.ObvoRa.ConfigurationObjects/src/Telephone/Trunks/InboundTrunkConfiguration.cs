/*
 * Holds the inbound side of a trunk's settings as a view model whose annotated properties drive a
 * generated form, grouped into authentication, basic, codec, registration and SIP option sections.
 * ParseModel fills it from a Trunk model and ApplyToModel writes it back, both going through the
 * properties so the getters' normalisation applies. BeginEdit takes a snapshot that CancelEdit
 * restores and EndEdit discards. The Sip and RtpIpAddress properties store null in place of the
 * local system's IP and resolve it again on read, so reading them requires Owner and its
 * ParentSystem to be non-null.
 */
using GalaSoft.MvvmLight.Messaging;
using Evvofen.ObvoRa.ConfigurationObjects.Controllers.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Resources;
using ApplicationStrings = Evvofen.ObvoRa.ConfigurationObjects.Resources.ApplicationStrings;
using Evvofen.ObvoRa.ConfigurationObjects.Telephone.Trunks.Interfaces;
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using Evvofen.GUI.Tools.DataAnnotations;

using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Evvofen.ObvoRa.ConfigurationObjects.Telephone.Trunks {
	/// <summary>
	/// Both checks run against the whole object rather than one property, because each depends on
	/// another property's value.
	/// </summary>
	[CustomValidation ( typeof ( InboundTrunkConfiguration ), nameof ( ValidateChallengeRealm ) )]
	[CustomValidation ( typeof ( InboundTrunkConfiguration ), nameof ( ValidateUserAndPassword ) )]
	public class InboundTrunkConfiguration :
		EvvofenViewModelBase,
		IInboundTrunkConfiguration,
		IModelParser<Trunk> {
		#region fields

		private bool acceptBlindRegistration;
		private bool authenticateAllPackets;

		#endregion fields

		#region readonly constants

		/// <summary>
		/// Snapshot of the values at the start of an edit; null whenever no edit is in progress.
		/// </summary>
		private InboundTrunkConfiguration beforeEdit;

		/// <summary>
		/// Fallback port used by the constructor, by the Sip getter when the stored port is out of
		/// range or 5060, by the Sip setter on null and by ApplyToModel.
		/// </summary>
		private const int DefaultSipPort = 5080;

		private string challengeRealm;

		private TrunkAuthenticationChallengeRealmTypes? challengeRealmType;

		private bool disableRegister = true;
		private bool disableTranscoding = true;
		private bool renegotiateCodecOnReinvite = true;

		/// <summary>
		/// Kept even while ExtensionAutoToUser is set, so clearing the flag brings the earlier
		/// number back.
		/// </summary>
		private ulong? extension;

		private bool extensionAutoToUser;

		/// <summary>
		/// Defaults in seconds for a new configuration; ParseModel overwrites both with the model's
		/// values.
		/// </summary>
		private int? expiresMaxDeviationSeconds = 600;

		private int? forceExpireSeconds = 1800;

		/// <summary>
		/// Starts at the enum's zero value.
		/// </summary>
		private TrunkMultipleRegistrationTypes multipleRegistrations = 0;

		private bool inboundForceMatchingUsername;

		private string password;

		[Hidden]
		public ITrunkConfiguration Owner { get; }

		#endregion readonly constants

		#region constructors

		public InboundTrunkConfiguration ( ITrunkConfiguration owner ) {
			Owner = owner;

			// Created here so the Sip getter always has an object to normalise; the setter also
			// replaces null with a fresh default.
			sip = new IpLocation ( true, DefaultSipPort );
		}

		#endregion constructors

		#region properties

		/// <summary>
		/// This view model owns no child view models, so the sequence is empty.
		/// </summary>
		protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects {
			get {
				yield break;
			}
		}

		[Hidden]
		public override string DisplayString => "Inbound";

		[GroupDisplay ( ResourceType = typeof ( ApplicationStrings ), Name = nameof ( ApplicationStrings.Authentication ) )]
		[Display ( ResourceType = typeof ( ApplicationStrings ), Name = nameof ( ApplicationStrings.Username ) )]
		[MediumField]
		public string Username {
			get {
				return username;
			}
			set {
				if ( username != value ) {
					username = value;
					RaisePropertyChanged ( () => Username );
				}
			}
		}

		[GroupDisplay ( ResourceType = typeof ( ApplicationStrings ), Name = nameof ( ApplicationStrings.Authentication ) )]
		[Display ( ResourceType = typeof ( ApplicationStrings ), Name = nameof ( ApplicationStrings.Password ) )]
		[MediumField]
		public string Password {
			get {
				return password;
			}
			set {
				if ( password != value ) {
					password = value;
					RaisePropertyChanged ( () => Password );
				}
			}
		}

		[GroupDisplay ( ResourceType = typeof ( ApplicationStrings ), Name = nameof ( ApplicationStrings.Authentication ) )]
		[Display ( ResourceType = typeof ( ApplicationStrings ), Name = nameof ( ApplicationStrings.Extension ), Description = nameof ( ApplicationStrings.ExtensionDescription ) )]
		[MediumField]
		public ulong? Extension {
			get {
				// While the auto flag is set the number is hidden as null without clearing the
				// field.
				return ExtensionAutoToUser ? null : extension;
			}
			set {
				if ( extension != value ) {
					extension = value;
					RaisePropertyChanged ( () => Extension );
				}
			}
		}

		[Hidden]
		public bool ExtensionAutoToUser {
			get {
				return extensionAutoToUser;
			}
			set {
				if ( extensionAutoToUser != value ) {
					extensionAutoToUser = value;

					RaisePropertyChanged ( () => ExtensionAutoToUser );
					// Extension is raised as well because its getter depends on this flag.
					RaisePropertyChanged ( () => Extension );
				}
			}
		}

		[GroupDisplay ( ResourceType = typeof ( ApplicationStrings ), Name = nameof ( ApplicationStrings.Authentication ) )]
		[Display ( ResourceType = typeof ( ApplicationStrings ), Name = nameof ( ApplicationStrings.ChallengeRealmType ) )]
		[MediumField]
		public TrunkAuthenticationChallengeRealmTypes? ChallengeRealmType {
			get {
				return challengeRealmType;
			}
			set {
				if ( challengeRealmType != value ) {
					challengeRealmType = value;

					RaisePropertyChanged ( () => ChallengeRealmType );
					// The realm's visibility and value both depend on the type, so both are
					// re-announced.
					RaisePropertyChanged ( () => CanSetChallengeRealm );
					RaisePropertyChanged ( () => ChallengeRealm );
				}
			}
		}

		[Hidden]
		public bool CanSetChallengeRealm => ChallengeRealmType == TrunkAuthenticationChallengeRealmTypes.UserProvided;

		[GroupDisplay ( ResourceType = typeof ( ApplicationStrings ), Name = nameof ( ApplicationStrings.Authentication ) )]
		[Display ( ResourceType = typeof ( ApplicationStrings ), Name = nameof ( ApplicationStrings.ChallengeRealm ) )]
		[VisibilityControlled ( nameof ( CanSetChallengeRealm ) )]
		[MediumField]
		public string ChallengeRealm {
			get {
				// Returns null unless the type is UserProvided; the stored text survives switching
				// the type away and back.
				return CanSetChallengeRealm ? challengeRealm : null;
			}
			set {
				if ( challengeRealm != value ) {
					challengeRealm = value;
					RaisePropertyChanged ( () => ChallengeRealm );
				}
			}
		}

		/// <summary>
		/// Passes for any type but UserProvided; for UserProvided a blank or whitespace realm
		/// fails, and the error names ChallengeRealm so the form marks that field.
		/// </summary>
		public static ValidationResult ValidateChallengeRealm ( InboundTrunkConfiguration config ) =>
			config.ChallengeRealmType != TrunkAuthenticationChallengeRealmTypes.UserProvided
				? ValidationResult.Success
				: !string.IsNullOrWhiteSpace ( config.ChallengeRealm )
					? ValidationResult.Success
					: new ValidationResult ( ApplicationStrings.Error_MustProvideChallengeRealm, new[] { nameof ( ChallengeRealm ) } );

		/// <summary>
		/// Only checked when AuthenticateCalls is on. Username is tested before Password, so one
		/// error is reported at a time: with both blank, only the username error appears.
		/// </summary>
		public static ValidationResult ValidateUserAndPassword ( InboundTrunkConfiguration config ) =>
			!config.AuthenticateCalls
				? ValidationResult.Success
				: string.IsNullOrWhiteSpace ( config.Username )
					? new ValidationResult ( ApplicationStrings.Error_MustProvideUsername, new[] { nameof ( Username ) } )
					: string.IsNullOrWhiteSpace ( config.Password )
						? new ValidationResult ( ApplicationStrings.Error_MustProvidePassword, new[] { nameof ( Password ) } )
						: ValidationResult.Success;

		[GroupDisplay ( ResourceType = typeof ( ApplicationStrings ), Name = nameof ( ApplicationStrings.Authentication ) )]
		[Display ( ResourceType = typeof ( ApplicationStrings ), Name = nameof ( ApplicationStrings.AuthenticateAllPackets ) )]
		public bool AuthenticateAllPackets {
			get {
				return authenticateAllPackets;
			}
			set {
				if ( authenticateAllPackets != value ) {
					authenticateAllPackets = value;
					RaisePropertyChanged ( () => AuthenticateAllPackets );
				}
			}
		}

		[GroupDisplay ( ResourceType = typeof ( ApplicationStrings ), Name = nameof ( ApplicationStrings.Authentication ) )]
		[Display ( ResourceType = typeof ( ApplicationStrings ), Name = nameof ( ApplicationStrings.AuthenticateCalls ) )]
		public bool AuthenticateCalls {
			get {
				return authenticateCalls;
			}
			set {
				if ( authenticateCalls != value ) {
					authenticateCalls = value;
					RaisePropertyChanged ( () => AuthenticateCalls );
				}
			}
		}

		[GroupDisplay ( ResourceType = typeof ( ApplicationStrings ), Name = nameof ( ApplicationStrings.Basic ) )]
		[Display ( ResourceType = typeof ( ApplicationStrings ), Name = nameof ( ApplicationStrings.LocalSipIp ), Description = nameof ( ApplicationStrings.ttLocalSipIp ) )]
		[MediumField]
		[ItemLookupField ( nameof ( DiscoveredIpAddresses ) )]
		[Required]
		public IpLocation Sip {
			get {
				// The getter rewrites the stored port. For example a stored 5060 or 80 becomes
				// 5080, while 5070 is kept.
				if ( sip.Port < 1024 )
					sip.Port = DefaultSipPort;
				if ( sip.Port == 5060 )
					sip.Port = DefaultSipPort;
				if ( sip.Port > 65535 )
					sip.Port = DefaultSipPort;

				// A null host means the local system's IP, so it is filled in here when that IP is
				// known.
				if ( sip.HostName == null && Owner.ParentSystem.LocalSystem?.IP != null ) {
					sip.HostName = Owner.ParentSystem.LocalSystem.IP;
				}

				// When addresses were discovered and the host is not among them, the host is
				// cleared, so the lookup field shows no selection.
				if ( DiscoveredIpAddresses?.Any ( ) == true ) {
					if ( !DiscoveredIpAddresses.Contains ( sip.HostName ) ) {
						sip.HostName = null;
					}
				}

				return sip;
			}
			set {
				if ( sip != value ) {
					// A null value becomes a new default location so the getter never dereferences
					// null.
					sip = value ?? new IpLocation ( true, DefaultSipPort );

					// Storing the local IP as null lets the getter follow the local system's IP if
					// it changes.
					if ( Owner.ParentSystem.LocalSystem?.IP != null ) {
						if ( sip.HostName == Owner.ParentSystem.LocalSystem.IP ) {
							sip.HostName = null;
						}
					}

					RaisePropertyChanged ( () => Sip );
				}
			}
		}

		[Hidden]
		public IEnumerable<string> DiscoveredIpAddresses => Owner?.ParentSystem?.LocalSystem?.DiscoveredIpAddresses;

		[GroupDisplay ( ResourceType = typeof ( ApplicationStrings ), Name = nameof ( ApplicationStrings.Basic ) )]
		[Display ( ResourceType = typeof ( ApplicationStrings ), Name = nameof ( ApplicationStrings.RtpIpAddress ) )]
		[ItemLookupField ( nameof ( DiscoveredIpAddresses ) )]
		[MediumField]
		[Required]
		[IpAddress]
		[Resettable]
		public string RtpIpAddress {
			get {
				// Unlike Sip, this getter does not touch the field: a null field reads as the
				// local IP. Any other value that is absent from a non-empty discovered list reads
				// as null.
				if ( rtpIpAddress == null && Owner.ParentSystem.LocalSystem?.IP != null ) {
					return Owner.ParentSystem.LocalSystem.IP;
				} else {
					if ( DiscoveredIpAddresses?.Any ( ) == true ) {
						if ( !DiscoveredIpAddresses.Contains ( rtpIpAddress ) )
							return null;
					}

					return rtpIpAddress;
				}
			}
			set {
				if ( rtpIpAddress != value ) {
					rtpIpAddress = value;

					// Same rule as Sip: the local IP is stored as null and resolved again on read.
					if ( Owner.ParentSystem.LocalSystem?.IP != null ) {
						if ( rtpIpAddress == Owner.ParentSystem.LocalSystem.IP ) {
							rtpIpAddress = null;
						}
					}

					RaisePropertyChanged ( () => RtpIpAddress );
				}
			}
		}

		[GroupDisplay ( ResourceType = typeof ( ApplicationStrings ), Name = nameof ( ApplicationStrings.Codec ) )]
		[Display ( ResourceType = typeof ( ApplicationStrings ), Name = nameof ( ApplicationStrings.DisableTranscoding ) )]
		public bool DisableTranscoding {
			get {
				return disableTranscoding;
			}
			set {
				if ( disableTranscoding != value ) {
					disableTranscoding = value;
					RaisePropertyChanged ( () => DisableTranscoding );
				}
			}
		}

		[GroupDisplay ( ResourceType = typeof ( ApplicationStrings ), Name = nameof ( ApplicationStrings.Codec ) )]
		[Display ( ResourceType = typeof ( ApplicationStrings ), Name = nameof ( ApplicationStrings.RenegotiateCodecOnReinvite ) )]
		public bool RenegotiateCodecOnReinvite {
			get {
				return renegotiateCodecOnReinvite;
			}
			set {
				if ( renegotiateCodecOnReinvite != value ) {
					renegotiateCodecOnReinvite = value;
					RaisePropertyChanged ( () => RenegotiateCodecOnReinvite );
				}
			}
		}

		[GroupDisplay ( ResourceType = typeof ( ApplicationStrings ), Name = nameof ( ApplicationStrings.Registration ) )]
		[Display ( ResourceType = typeof ( ApplicationStrings ), Name = nameof ( ApplicationStrings.DisableRegister ) )]
		public bool DisableRegister {
			get {
				return disableRegister;
			}
			set {
				if ( disableRegister != value ) {
					disableRegister = value;
					RaisePropertyChanged ( () => DisableRegister );
				}
			}
		}

		[GroupDisplay ( ResourceType = typeof ( ApplicationStrings ), Name = nameof ( ApplicationStrings.Registration ) )]
		[Display ( ResourceType = typeof ( ApplicationStrings ), Name = nameof ( ApplicationStrings.MultipleRegistrations ) )]
		[MediumField]
		public TrunkMultipleRegistrationTypes MultipleRegistrations {
			get {
				return multipleRegistrations;
			}
			set {
				if ( multipleRegistrations != value ) {
					multipleRegistrations = value;
					RaisePropertyChanged ( () => MultipleRegistrations );
				}
			}
		}

		[GroupDisplay ( ResourceType = typeof ( ApplicationStrings ), Name = nameof ( ApplicationStrings.Registration ) )]
		[Display ( ResourceType = typeof ( ApplicationStrings ), Name = nameof ( ApplicationStrings.AcceptBlindRegistration ) )]
		public bool AcceptBlindRegistration {
			get {
				return acceptBlindRegistration;
			}
			set {
				if ( acceptBlindRegistration != value ) {
					acceptBlindRegistration = value;
					RaisePropertyChanged ( () => AcceptBlindRegistration );
				}
			}
		}

		[GroupDisplay ( ResourceType = typeof ( ApplicationStrings ), Name = nameof ( ApplicationStrings.Registration ) )]
		[Display ( ResourceType = typeof ( ApplicationStrings ), Name = nameof ( ApplicationStrings.InboundForceMatchingUsername ) )]
		public bool InboundForceMatchingUsername {
			get {
				return inboundForceMatchingUsername;
			}
			set {
				if ( inboundForceMatchingUsername != value ) {
					inboundForceMatchingUsername = value;
					RaisePropertyChanged ( () => InboundForceMatchingUsername );
				}
			}
		}

		[GroupDisplay ( ResourceType = typeof ( ApplicationStrings ), Name = nameof ( ApplicationStrings.SipOptions ) )]
		[Display ( ResourceType = typeof ( ApplicationStrings ), Name = nameof ( ApplicationStrings.ForceExpiresSeconds ) )]
		[SmallField]
		[Range ( 0, int.MaxValue )]
		public int? ForceExpireSeconds {
			get {
				return forceExpireSeconds;
			}
			set {
				if ( forceExpireSeconds != value ) {
					forceExpireSeconds = value;
					RaisePropertyChanged ( () => ForceExpireSeconds );
				}
			}
		}

		[GroupDisplay ( ResourceType = typeof ( ApplicationStrings ), Name = nameof ( ApplicationStrings.SipOptions ) )]
		[Display ( ResourceType = typeof ( ApplicationStrings ), Name = nameof ( ApplicationStrings.ExpiresMaxDeviation ) )]
		[SmallField]
		[Range ( 0, int.MaxValue )]
		public int? ExpiresMaxDeviationSeconds {
			get {
				return expiresMaxDeviationSeconds;
			}
			set {
				if ( expiresMaxDeviationSeconds != value ) {
					expiresMaxDeviationSeconds = value;
					RaisePropertyChanged ( () => ExpiresMaxDeviationSeconds );
				}
			}
		}

		#endregion properties

		#region public and overridden methods

		/// <summary>
		/// Only the first call takes a snapshot, so nested BeginEdit calls keep the original
		/// values.
		/// </summary>
		public override void BeginEdit ( ) {
			base.BeginEdit ( );

			if ( beforeEdit == null ) {
				// MemberwiseClone is shallow and would share the IpLocation instance.
				beforeEdit = MemberwiseClone ( ) as InboundTrunkConfiguration;

				if ( beforeEdit != null ) {
					// Giving the snapshot its own copy keeps later in-place edits of Sip.HostName
					// or Port from changing it.
					beforeEdit.Sip = Sip.Clone ( );
				}
			}
		}

		/// <summary>
		/// Values are restored through the property setters so each change raises its notification.
		/// </summary>
		public override void CancelEdit ( ) {
			base.CancelEdit ( );

			if ( beforeEdit != null ) {
				AuthenticateAllPackets = beforeEdit.AuthenticateAllPackets;
				AuthenticateCalls = beforeEdit.AuthenticateCalls;
				// The type is restored before the realm. The snapshot's realm reads as null unless
				// its type was UserProvided, so in other cases the stored realm becomes null.
				ChallengeRealmType = beforeEdit.ChallengeRealmType;
				ChallengeRealm = beforeEdit.ChallengeRealm;
				Extension = beforeEdit.Extension;
				Password = beforeEdit.Password;
				Username = beforeEdit.Username;

				RtpIpAddress = beforeEdit.RtpIpAddress;

				// Sip is updated in place rather than replaced, so anything bound to the current
				// IpLocation instance sees the restored values.
				Sip.HostName = beforeEdit.Sip?.HostName;
				Sip.Port = beforeEdit.Sip?.Port;

				DisableTranscoding = beforeEdit.DisableTranscoding;
				RenegotiateCodecOnReinvite = beforeEdit.RenegotiateCodecOnReinvite;


				DisableRegister = beforeEdit.DisableRegister;
				MultipleRegistrations = beforeEdit.MultipleRegistrations;
				AcceptBlindRegistration = beforeEdit.AcceptBlindRegistration;
				InboundForceMatchingUsername = beforeEdit.InboundForceMatchingUsername;
				ForceExpireSeconds = beforeEdit.ForceExpireSeconds;
				ExpiresMaxDeviationSeconds = beforeEdit.ExpiresMaxDeviationSeconds;
			}

			// Cleared on every path so the next BeginEdit takes a fresh snapshot.
			beforeEdit = null;
		}

		public override void EndEdit ( ) {
			base.EndEdit ( );
			// Keeps the current values and drops the snapshot.
			beforeEdit = null;
		}

		/// <summary>
		/// Reads every value through its getter, so the model receives resolved values: the local
		/// IP in place of a stored null, and a null realm unless the type is UserProvided.
		/// </summary>
		public void ApplyToModel ( Trunk trunk ) {
			trunk.AuthenticateAllPackets = AuthenticateAllPackets;
			trunk.AuthenticateCalls = AuthenticateCalls;
			trunk.ChallengeRealmType = ChallengeRealmType;
			trunk.ChallengeRealm = ChallengeRealm;
			// When the flag is off and no number is set, Nullable<ulong>.ToString() gives an empty
			// string. A value of 200 gives "200", and the flag gives the auto_to_user marker.
			trunk.InboundExtension = ExtensionAutoToUser ? "auto_to_user" : Extension.ToString ( );
			trunk.InboundPassword = Password;
			trunk.InboundUsername = Username;

			trunk.RtpIpAddress = RtpIpAddress;
			trunk.SipIpAddress = Sip?.HostName;
			// Falls back to the default port when Sip is null.
			trunk.SipPort = Sip?.Port ?? DefaultSipPort;

			trunk.DisableTranscoding = DisableTranscoding;
			trunk.RenegotiateCodecOnReinvite = RenegotiateCodecOnReinvite;

			trunk.DisableRegister = DisableRegister;
			trunk.MultipleRegistrations = MultipleRegistrations;
			trunk.AcceptBlindRegistration = AcceptBlindRegistration;
			trunk.InboundForceMatchingUsername = InboundForceMatchingUsername;
			trunk.ForceExpiresSeconds = ForceExpireSeconds;
			trunk.ExpiresMaxDeviationSeconds = ExpiresMaxDeviationSeconds;
		}

		/// <summary>
		/// Writes through the setters, so each change raises its notification and local-IP
		/// addresses are stored as null.
		/// </summary>
		public void ParseModel ( Trunk trunk ) {
			AuthenticateCalls = trunk.AuthenticateCalls;
			AuthenticateAllPackets = trunk.AuthenticateAllPackets;
			ChallengeRealmType = trunk.ChallengeRealmType;
			ChallengeRealm = trunk.ChallengeRealm;

			// The marker string sets the auto flag. A blank value leaves both Extension and the
			// flag as they were.
			if ( trunk.InboundExtension == "auto_to_user" )
				ExtensionAutoToUser = true;
			else if ( !string.IsNullOrWhiteSpace ( trunk.InboundExtension ) ) {
				// ulong.Parse throws on text that is not a non-negative integer, such as "abc" or
				// "-1".
				Extension = ulong.Parse ( trunk.InboundExtension );
				ExtensionAutoToUser = false;
			}

			Password = trunk.InboundPassword;
			Username = trunk.InboundUsername;

			RtpIpAddress = trunk.RtpIpAddress;
			// Reading Sip first runs its getter's normalisation. The host and port assigned here
			// are checked again only on the next read.
			Sip.HostName = trunk.SipIpAddress;
			Sip.Port = trunk.SipPort;

			DisableTranscoding = trunk.DisableTranscoding;
			RenegotiateCodecOnReinvite = trunk.RenegotiateCodecOnReinvite;

			DisableRegister = trunk.DisableRegister;
			MultipleRegistrations = trunk.MultipleRegistrations;
			AcceptBlindRegistration = trunk.AcceptBlindRegistration;
			InboundForceMatchingUsername = trunk.InboundForceMatchingUsername;
			ForceExpireSeconds = trunk.ForceExpiresSeconds;
			ExpiresMaxDeviationSeconds = trunk.ExpiresMaxDeviationSeconds;
		}

		#endregion public and overridden methods

		#region fields

		/// <summary>
		/// Backing fields for AuthenticateCalls, RtpIpAddress, Sip and Username.
		/// </summary>
		private bool authenticateCalls;
		private string rtpIpAddress;
		private IpLocation sip;
		private string username;

		#endregion fields
	}
}
