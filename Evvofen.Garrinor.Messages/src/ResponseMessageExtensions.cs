/*
 * Turns a received ResponseMessage into a typed message. InterpretResponseType picks a new, empty
 * instance by object ID and message ID, and InterpretResponse then copies in MessageNum and
 * decodes the fields through SetFields. IDs with no matching class fall back to a GenericResponse
 * when the response flag is set, or to UnknownGarrinorMessage otherwise.
 */
using Evvofen.Garrinor.Messages.Objects;
using System.Linq;
using Evvofen.Garrinor.Messages.Objects.AnnouncementManager;
using Evvofen.Garrinor.Messages.Objects.AudioController;
using Evvofen.Garrinor.Messages.Objects.FaultMonitor;
using Evvofen.Garrinor.Messages.Objects.I24;
using Evvofen.Garrinor.Messages.Objects.NodeMonitor;
using Evvofen.Garrinor.Messages.Objects.ReportReceiver;
using Evvofen.Garrinor.Messages.Objects.Reporter;
using Evvofen.Garrinor.Messages.Objects.ReportReceiver.Reports.AcsAnnouncementActivity;
using Evvofen.Garrinor.Messages.Objects.ReportReceiver.Reports.ButtonActivity;
using Evvofen.Garrinor.Messages.Objects.VisualController;

namespace Evvofen.Garrinor.Messages
{
	public static class ResponseMessageExtensions
	{
		/// <summary>
		/// Message IDs under object 0xFF00 that become a GenericI24Message; any other 0xFF00 ID
		/// falls through to the fallback.
		/// </summary>
		public static readonly ushort[] I24MessageIDFilters = new ushort[] { 0x0C01 };

		public static IGarrinorMessage InterpretResponseType(this ResponseMessage message)
		{
			// Requests and replies share an object ID, and a reply differs only by the 0x8000
			// flag, as with 0x0007 and 0x8007.
			switch(message.ObjectID)
			{
				case 0x100:
					switch(message.MessageID)
					{
						case 0x0001:
							return new RequestNetworkStatus();
						case 0x0002:
							return new BroadcastNetworkConnectStatus();
						case 0x0004:
							return new SetDate();
						case 0x0005:
							return new SetTime();
						case 0x0007:
							return new GetTime();
						case 0x000A:
							return new ResetNode();
						case 0x8001:
							return new RequestNetworkStatusResponse();
						case 0x8007:
							return new GetTimeResponse();
					}

					break;
				case 0x1000:
					switch(message.MessageID)
					{
						case 0x0001:
							return new AnnouncementRequest();
						case 0x0002:
							return new EndAnnouncement();
						case 0x0003:
							return new AnnouncementComplete();
						case 0x0004:
							return new AnnouncementActiveStatus();
						case 0x0021:
							return new DigitalAudioConnectionRequest();
						case 0x0022:
							return new ConnectionStatusRequest();
						case 0x0025:
							return new DigitalDeviceRelayRequest();
						case 0x0026:
							return new RelayStatusRequest();
						case 0x0027:
							return new DigitalDeviceInputStatusRequest(false);
						case 0x8001:
							return new AnnouncementRequestResponse();
						case 0x8021:
							return new DigitalAudioConnectionRequestResponse();
						case 0x8022:
							return new ConnectionStatusRequestResponse();
						case 0x8025:
							return new DigitalDeviceRelayRequestResponse();
						case 0x8026:
							return new RelayStatusRequestResponse();
						case 0x8027:
							return new DigitalDeviceInputStatusRequestResponse();
					}

					break;
				case 0x4100:
					switch(message.MessageID)
					{
						case 0x0002:
							return new SubscribeToReports();
						case 0x0003:
							return new UnsubscribeToReports();
						case 0x0004:
							return new GetSubscriptionStatus();
						case 0x8004:
							return new GetSubscriptionStatusResponse();
					}

					break;
				case 0x1100:
					switch(message.MessageID)
					{
						case 0x0001:
							return new Objects.AudioController.Initialize();
						case 0x0002:
							return new DirectCommand();
						case 0x0004:
							return new RequestAudioNetworkBusUsage();
						case 0x0005:
							return new ReleaseAudioNetworkBus();
						case 0x0006:
							return new AudioNetworkBusUsePreempted();
						case 0x0111:
							return new SetDeviceID();
						case 0x0112:
							return new GetDeviceID();
						case 0x0113:
							return new SetMulticastControlGroup();
						case 0x0114:
							return new GetMulticastControlGroup();
						case 0x0115:
							return new SetDeviceAudioLevels();
						case 0x0116:
							return new GetDeviceAudioLevels();
						case 0x8002:
							return new DirectCommandResponse();
						case 0x8004:
							return new RequestAudioNetworkBusUsageResponse();
						case 0x8112:
							return new GetDeviceIDResponse();
						case 0x8114:
							return new GetMulticastControlGroupResponse();
						case 0x8116:
							return new GetDeviceAudioLevlesResponse();
					}

					break;
				case 0x3000:
					switch(message.MessageID)
					{
						case 0x0002:
							return new RequestFaultStatus();
						case 0x8002:
							return new RequestFaultStatusResponse();
					}

					break;
				case 0x4200:
					switch(message.MessageID)
					{
						case 0x0001:
							// For reports, the second field byte picks the report type, and only 6
							// and 8 have classes. Any other value, or fewer than two bytes, falls
							// through; since 0x0001 has no response flag, the result is an
							// UnknownGarrinorMessage.
							if(message.Fields != null && message.Fields.Length > 1)
							{
								switch(message.Fields[1])
								{
									case 6:
										return new ReportMessage<AcsAnnouncementActivity>();
									case 8:
										return new ReportMessage<ButtonActivity>();
								}
							}

							break;
					}

					break;
				case 0xFF00:
					if(I24MessageIDFilters.Contains(message.MessageID))
						return new GenericI24Message(message.MessageID);
					break;
				case 0x1200:
					switch(message.MessageID)
					{
						case 0x0002:
							return new DisplayDeferTextMessage();
						case 0x000A:
							return new ResetVisualDisplay();
					}

					break;
			}

			// For example, object 0x0100 with message 0x8004 matches no case but has the flag, so
			// it becomes a GenericResponse that keeps 0x8004, because OR with the flag leaves it
			// unchanged. Object 0x0100 with message 0x0003 becomes an UnknownGarrinorMessage.
			if((message.MessageID & ResponseBase.ResponseFlag) > 0)
			{
				var resp = new GenericResponse(message.ObjectID, message.MessageID, message.MessageNum);
				resp.SetFields(message.Fields);
				return resp;
			}

			return new UnknownGarrinorMessage(message.ObjectID, message.MessageID, message.MessageNum, message.Fields);
		}

		public static IGarrinorMessage InterpretResponse(this ResponseMessage message)
		{
			// Every path above returns an instance, so the fields set here are decoded a second
			// time for GenericResponse and UnknownGarrinorMessage, which already took them.
			// Repeating the step gives the same status byte and the same stored array.
			var type = message.InterpretResponseType();

			if(type != null)
			{
				// MessageNum is copied here because the types built above use default
				// constructors; it lets a later Respond echo the sender's number.
				type.MessageNum = message.MessageNum;
				type.SetFields(message.Fields);
			}

			return type;
		}
	}
}
