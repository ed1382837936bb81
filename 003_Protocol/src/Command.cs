/*
 * Declares the protobuf-net data contracts exchanged between game client and server: request
 * payloads named after commands, response payloads named after messages, and the records they
 * share. Command and Message are envelopes whose byte[] data field holds an inner contract
 * serialized separately, so nothing in their own contract ties data to a particular class and both
 * sides must agree on which one to use. Fields are identified on the wire only by their
 * ProtoMember numbers, so renumbering a member breaks compatibility with peers built against the
 * current numbers.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Protocol {
		[ProtoContract]
		public class SignUpCommand {

			/// <summary>
			/// With IsRequired true, protobuf-net writes the field even when it holds its default
			/// value.
			/// </summary>
			[ProtoMember(1, IsRequired = true)] public String email;
			[ProtoMember(2, IsRequired = true)] public String password;
			[ProtoMember(3, IsRequired = true)] public String nickname;

			public SignUpCommand(string email, string password, string nickname) {
				this.email = email;
				this.password = password;
				this.nickname = nickname;
			}
		}
		
		[ProtoContract]
		public class LoginCommand {

			[ProtoMember(1, IsRequired = true)] public String email;
			[ProtoMember(2, IsRequired = true)] public String password;

			public LoginCommand(string email, string password) {
				this.email = email;
				this.password = password;
			}
		}

		[ProtoContract]
		public class GetHighScoreCommand {
			/// <summary>
			/// All four members are optional, so for the value types a false or zero value is
			/// omitted from the wire and the receiver reads the same default back.
			/// </summary>
			[ProtoMember(1, IsRequired = false)] public String challenge;
			[ProtoMember(2, IsRequired = false)] public Boolean myPosition;
			/// <summary>
			/// A pageSize of 0 is not distinguishable on the wire from an unset one.
			/// </summary>
			[ProtoMember(3, IsRequired = false)] public int pageSize;
			[ProtoMember(4, IsRequired = false)] public int firstResult;
		}

		
		[ProtoContract]
		public class GetChallengesCommand {
			/// <summary>
			/// Optional string: a null name is simply left out of the serialized output.
			/// </summary>
			[ProtoMember(1, IsRequired = false)] public String name;
			[ProtoMember(2, IsRequired = false)] public Boolean all;
		}
		
		[ProtoContract]
		public class SubscribeChallengeCommand {
			[ProtoMember(1, IsRequired = true)] public String channelName;
			/// <summary>
			/// Stored as a long, so the full 64-bit range round-trips unchanged.
			/// </summary>
			[ProtoMember(2, IsRequired = true)] public long lastUpdateTime;

			public SubscribeChallengeCommand(String name, long lastUpdateTime) {
				channelName = name;
				this.lastUpdateTime = lastUpdateTime;
			}
		}
		
		[ProtoContract]
		public class RecordJumpCommand {

			[ProtoMember(1, IsRequired = true)] public String challenge;
			/// <summary>
			/// The scoring values travel as strings rather than numbers, so any numeric parsing or
			/// formatting happens outside these contracts.
			/// </summary>
			[ProtoMember(2, IsRequired = true)] public String exactPoints;
			[ProtoMember(3, IsRequired = true)] public String points;
			[ProtoMember(4, IsRequired = true)] public String distance;
			[ProtoMember(5, IsRequired = true)] public String windPoints;
			[ProtoMember(6, IsRequired = true)] public String posePoints;
			/// <summary>
			/// The constructor never sets this, so it stays null and is omitted unless a caller
			/// assigns it afterwards.
			/// </summary>
			[ProtoMember(7, IsRequired = false)] public byte[] adDisplay;

			public RecordJumpCommand(string challenge, string exactPoints, string points, string distance, string windPoints, string posePoints) {
				this.challenge = challenge;
				this.exactPoints = exactPoints;
				this.points = points;
				this.distance = distance;
				this.windPoints = windPoints;
				this.posePoints = posePoints;
			}
		}

		[ProtoContract]
		public class ResetPasswordCommand {

			[ProtoMember(1, IsRequired = true)] public String email;

			public ResetPasswordCommand(string email) {
				this.email = email;
			}
		}

		[ProtoContract]
		public class SetPasswordCommand {
			[ProtoMember(1, IsRequired = true)] public String email;
			/// <summary>
			/// All three fields are required and are set together by the constructor.
			/// </summary>
			[ProtoMember(2, IsRequired = true)] public String code;
			[ProtoMember(3, IsRequired = true)] public String password;

			public SetPasswordCommand(string email, string code, string password) {
				this.email = email;
				this.code = code;
				this.password = password;
			}
		}

		[ProtoContract]
		public class InitializeGameCommand {
			/// <summary>
			/// Only one field, supplied through the constructor.
			/// </summary>
			[ProtoMember(1, IsRequired = true)] public long lastUpdateTime;

			public InitializeGameCommand(long lastUpdateTime) {
				this.lastUpdateTime = lastUpdateTime;
			}
		}
		
		[ProtoContract]
		public class Challenge {
			[ProtoMember(1, IsRequired = true)] public String name;
			[ProtoMember(2, IsRequired = true)] public string displayName;
			[ProtoMember(3, IsRequired = true)] public String visibleFrom;
			[ProtoMember(4, IsRequired = true)] public String visibleUntil;
			[ProtoMember(5, IsRequired = true)] public String activeFrom;
			[ProtoMember(6, IsRequired = true)] public String activeUntil;
			[ProtoMember(7, IsRequired = true)] public int priority;
			[ProtoMember(8, IsRequired = false)] public String text;
			/// <summary>
			/// Without an initializer this list stays null when a challenge arrives with no facets.
			/// </summary>
			[ProtoMember(9, IsRequired = false)] public List<Facet> facets;
		}

		[ProtoContract]
		public class Facet {
			[ProtoMember(1, IsRequired = true)] public String name;
			[ProtoMember(2, IsRequired = true)] public String type;
			/// <summary>
			/// Name = "object" only changes the member's declared name; the wire still uses tag 3
			/// and the C# field stays obj.
			/// </summary>
			[ProtoMember(3, Name = "object", IsRequired = false)] public byte[] obj;
		}

		[ProtoContract]
		public class Config {
			
			[ProtoMember(1, IsRequired = true)] public String name;
			[ProtoMember(2, IsRequired = true)] public String type;
			/// <summary>
			/// Optional raw bytes; what they encode depends on the type string and is not
			/// interpreted here.
			/// </summary>
			[ProtoMember(3, IsRequired = false)] public byte[] value;
		}
		
		[ProtoContract]
		public class Player {
			[ProtoMember(1, IsRequired = true)] public String email;
			[ProtoMember(2, IsRequired = true)] public String nickname;
			/// <summary>
			/// Optional int, so a mark of 0 is not written.
			/// </summary>
			[ProtoMember(3, IsRequired = false)] public int mark;
		}

		[ProtoContract]
		public class JumpRecord {

			[ProtoMember(1, IsRequired = true)] public String exactPoints;
			[ProtoMember(2, IsRequired = true)] public String points;
			[ProtoMember(3, IsRequired = true)] public String distance;
			[ProtoMember(4, IsRequired = true)] public String windPoints;
			[ProtoMember(5, IsRequired = true)] public String posePoints;
			[ProtoMember(6, IsRequired = true)] public String challenge;
			/// <summary>
			/// Nested contract; the player is serialized inline as a sub-message under tag 7.
			/// </summary>
			[ProtoMember(7, IsRequired = true)] public Player player;
		}
		
		[ProtoContract]
		public class InitializeGameMessage {
			[ProtoMember(1, IsRequired = true)] public long timestamp;
			/// <summary>
			/// Initialized to an empty list so a message with no configs or challenges yields empty
			/// lists rather than null after construction.
			/// </summary>
			[ProtoMember(2, IsRequired = false)] public List<Config> configs = new List<Config>();
			[ProtoMember(3, IsRequired = false)] public List<Challenge> challenges = new List<Challenge>();
		}

		[ProtoContract]
		public class SignUpMessage {
			[ProtoMember(1, IsRequired = true)] public Player player;
		}
		
		[ProtoContract]
		public class LoginMessage {
			[ProtoMember(1, IsRequired = true)] public String status;
			[ProtoMember(2, IsRequired = false)] public String token;
			[ProtoMember(3, IsRequired = false)] public Player player;
		}

		[ProtoContract]
		public class HighScoreMessage {
			/// <summary>
			/// Required, so a totalCount of 0 is still written, unlike the optional ints elsewhere.
			/// </summary>
			[ProtoMember(1, IsRequired = true)] public long totalCount;
			[ProtoMember(2, IsRequired = true)] public int firstResult;
			/// <summary>
			/// No initializer, so jumps is null when the page contains no records.
			/// </summary>
			[ProtoMember(3, IsRequired = false)] public List<JumpRecord> jumps;

		}

		[ProtoContract]
		public class ChallengesMessage {
			[ProtoMember(1, IsRequired = true)] public long totalCount;
			[ProtoMember(2, IsRequired = false)] public List<Challenge> challenges;

		}

		[ProtoContract]
		public class ResultMessage {
			[ProtoMember(1, IsRequired = true)] public JumpRecord jumpRecord;
			/// <summary>
			/// Required long, written even when it is 0.
			/// </summary>
			[ProtoMember(2, IsRequired = true)] public long position;

		}

		[ProtoContract]
		public class ErrorMessage {
			[ProtoMember(1, IsRequired = true)] public string code;
			[ProtoMember(2, IsRequired = true)] public string title;
			[ProtoMember(3, IsRequired = true)] public string message;
		}

		[ProtoContract]
		public class TextMessage {
			[ProtoMember(1, IsRequired = true)] public String title;
			[ProtoMember(2, IsRequired = true)] public String text;
		}
		
		/// <summary>
		/// Has no members, so an instance serializes to zero bytes.
		/// </summary>
		[ProtoContract]
		public class EmptyMessage {
			
		}
		
	    [ProtoContract]
		public class Command {
			[ProtoMember(1, IsRequired = true)] public int version;
			[ProtoMember(2, IsRequired = true)] public string id;
			[ProtoMember(3, IsRequired = true)] public string gameVersion;
			[ProtoMember(4, IsRequired = true)] public string name;
			[ProtoMember(5, IsRequired = true)] public string clientToken;
			[ProtoMember(6, IsRequired = true)] public string locale;
			[ProtoMember(7, IsRequired = false)] public string userToken;
			/// <summary>
			/// Opaque payload bytes, typically another contract from this file serialized on its
			/// own; left null by the constructor.
			/// </summary>
			[ProtoMember(8, IsRequired = false)] public byte[] data;


			/// <summary>
			/// Sets every required field; userToken and data are optional and must be assigned
			/// after construction if needed.
			/// </summary>
			public Command(int version, String id, String gameVersion, String name, String clientToken, String locale) {
				this.version = version;
				this.id = id;
				this.gameVersion = gameVersion;
				this.name = name;
				this.clientToken = clientToken;
				this.locale = locale;
			}
		}
		
		[ProtoContract]
		public class Message {
			[ProtoMember(1, IsRequired = true)] public int version;
			[ProtoMember(2, IsRequired = true)] public String id;
			[ProtoMember(3, IsRequired = true)] public String name;
			/// <summary>
			/// Like Command.data, an optional opaque payload; a null value is omitted and the
			/// receiver sees null.
			/// </summary>
			[ProtoMember(4, IsRequired = false)] public byte[] data;
		}

}
