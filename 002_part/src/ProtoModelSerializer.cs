/*
 * Converts the Protocol request and response types to and from the protocol buffers wire format,
 * using per-type routines plugged into the protobuf-net TypeModel. The runtime asks GetKeyImpl for
 * a type's integer key, then passes that key to Serialize or Deserialize, which cast the value and
 * call the matching static Write or Read overload. Write overloads emit fields as a header plus a
 * value in ascending field-number order, and recurse into nested messages between sub-item tokens.
 * Read overloads loop over field headers, merge values into a supplied or newly created instance,
 * and skip unknown fields. The key table and both switches must list the same types under the same
 * numbers.
 */
using System;

/// <summary>
/// TypeModel subclass with no instance fields; its only shared data is the static knownTypes table.
/// Supporting another Protocol type takes four matching additions: an entry in knownTypes, a case
/// in Serialize, a case in Deserialize under the same key, and a Write/Read overload pair.
/// </summary>
public sealed class ProtoModelSerializer : ProtoBuf.Meta.TypeModel
{
	/// <summary>
	/// Maps each supported type to the key that Serialize and Deserialize switch on. Keys run from
	/// 0 to 21 with no gaps, and the initial capacity of 22 matches the entry count. Lookup is by
	/// exact Type, so a type that is not listed, including a subclass of a listed one, finds no
	/// entry here.
	/// </summary>
	static readonly System.Collections.Generic.Dictionary<System.Type, int> knownTypes = new System.Collections.Generic.Dictionary<System.Type, int>(22)
	{
			{ typeof(Protocol.Command), 0 },
			{ typeof(Protocol.Message), 1 },
			{ typeof(Protocol.Player), 2 },
			{ typeof(Protocol.Challenge), 3 },
			{ typeof(Protocol.Config), 4 },
			{ typeof(Protocol.Facet), 5 },
			{ typeof(Protocol.JumpRecord), 6 },
			{ typeof(Protocol.InitializeGameCommand), 7 },
			{ typeof(Protocol.LoginCommand), 8 },
			{ typeof(Protocol.SignUpCommand), 9 },
			{ typeof(Protocol.GetHighScoreCommand), 10 },
			{ typeof(Protocol.RecordJumpCommand), 11 },
			{ typeof(Protocol.ResetPasswordCommand), 12 },
			{ typeof(Protocol.SetPasswordCommand), 13 },
			{ typeof(Protocol.LoginMessage), 14 },
			{ typeof(Protocol.SignUpMessage), 15 },
			{ typeof(Protocol.InitializeGameMessage), 16 },
			{ typeof(Protocol.ResultMessage), 17 },
			{ typeof(Protocol.ErrorMessage), 18 },
			{ typeof(Protocol.HighScoreMessage), 19 },
			{ typeof(Protocol.TextMessage), 20 },
			{ typeof(Protocol.EmptyMessage), 21 }
	};
	/// <summary>
	/// Writes version, which is always emitted, even when 0, followed by id, gameVersion, name,
	/// clientToken, locale, userToken and data as fields 2 to 8. Each of those reference fields is
	/// emitted only when it is non-null. A null field therefore leaves nothing on the wire, and the
	/// reading side keeps whatever value its target already holds for it.
	/// </summary>
	static void Write(Protocol.Command obj, ProtoBuf.ProtoWriter dest)
	{
		// Requires the exact runtime type to be Command, because only Command's own fields are
		// written here. Any subtype is reported through ThrowUnexpectedSubtype instead of being
		// written with fields missing. Every Write overload below begins with the same check for
		// its own type.
		if(obj.GetType() != typeof(Protocol.Command)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Protocol.Command), obj.GetType());
		int tmp0 = obj.version;
		// Field 1 uses the varint wire type. Under the protocol buffers encoding, a negative Int32
		// is sign-extended and takes ten bytes, while small positive values take one byte: a
		// version of 3 is written as a single byte.
		ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
		ProtoBuf.ProtoWriter.WriteInt32(tmp0, dest);
		string tmp1 = obj.id;
		if(tmp1 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(tmp1, dest);
		}
		string tmp2 = obj.gameVersion;
		if(tmp2 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(tmp2, dest);
		}
		string tmp3 = obj.name;
		if(tmp3 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(tmp3, dest);
		}
		string tmp4 = obj.clientToken;
		if(tmp4 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(tmp4, dest);
		}
		string tmp5 = obj.locale;
		if(tmp5 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(tmp5, dest);
		}
		string tmp6 = obj.userToken;
		if(tmp6 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(tmp6, dest);
		}
		// Raw bytes go out as a length-delimited field, the same wire type that strings use. Only
		// null is skipped, so an empty array is still written as field 8 with a length of 0.
		byte[] tmp7 = obj.data;
		if(tmp7 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteBytes(tmp7, dest);
		}
	}

	/// <summary>
	/// Fills the Command supplied by the caller from the fields that follow in source. It never
	/// constructs a Command itself: when obj is null, reading the first field, or reaching the end
	/// with no fields, calls ThrowCannotCreateInstance. A Deserialize caller for this key must
	/// therefore pass an existing instance.
	/// </summary>
	static Protocol.Command Read(Protocol.Command obj, ProtoBuf.ProtoReader source)
	{
		int fieldNumber;
		// ReadFieldHeader returns 0 at the end of the current message or sub-item, which ends the
		// loop. Fields may arrive in any order. If a scalar field appears twice, the later value
		// overwrites the earlier one, so the last occurrence wins.
		while((fieldNumber = source.ReadFieldHeader()) > 0) switch(fieldNumber)
			{
				case 1:
					if(obj == null)
					{
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(Protocol.Command));
						obj = null;
					}
					{
						int tmp0 = source.ReadInt32();
						obj.version = tmp0;
					}
					break;
				case 2:
					if(obj == null)
					{
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(Protocol.Command));
						obj = null;
					}
					{
						string tmp1 = source.ReadString();
						// A null result leaves the existing id untouched, so reading into an
						// already populated instance merges values rather than clearing them.
						if(tmp1 != null) obj.id = tmp1;
					}
					break;
				case 3:
					if(obj == null)
					{
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(Protocol.Command));
						obj = null;
					}
					{
						string tmp2 = source.ReadString();
						if(tmp2 != null) obj.gameVersion = tmp2;
					}
					break;
				case 4:
					if(obj == null)
					{
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(Protocol.Command));
						obj = null;
					}
					{
						string tmp3 = source.ReadString();
						if(tmp3 != null) obj.name = tmp3;
					}
					break;
				case 5:
					if(obj == null)
					{
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(Protocol.Command));
						obj = null;
					}
					{
						string tmp4 = source.ReadString();
						if(tmp4 != null) obj.clientToken = tmp4;
					}
					break;
				case 6:
					if(obj == null)
					{
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(Protocol.Command));
						obj = null;
					}
					{
						string tmp5 = source.ReadString();
						if(tmp5 != null) obj.locale = tmp5;
					}
					break;
				case 7:
					if(obj == null)
					{
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(Protocol.Command));
						obj = null;
					}
					{
						string tmp6 = source.ReadString();
						if(tmp6 != null) obj.userToken = tmp6;
					}
					break;
				case 8:
					if(obj == null)
					{
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(Protocol.Command));
						obj = null;
					}
					{
						// AppendBytes joins the incoming bytes onto whatever obj.data already
						// holds instead of replacing it. For example, existing data of 3 bytes
						// followed by a field 8 carrying 2 bytes gives a 5-byte array. Two field 8
						// entries in one input are joined the same way.
						byte[] tmp7 = ProtoBuf.ProtoReader.AppendBytes(obj.data, source);
						if(tmp7 != null) obj.data = tmp7;
					}
					break;
				// Unknown field numbers are skipped with SkipField, so input that carries extra
				// fields still reads. The null check runs before the skip, so even an unknown
				// field throws when no Command was supplied.
				default:
					if(obj == null)
					{
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(Protocol.Command));
						obj = null;
					}
					source.SkipField();
					break;
			}
		// Reached with obj still null only when the input had no fields, so the loop body never
		// ran. With no supplied instance there is nothing to return, and this path throws as well.
		if(obj == null)
		{
			ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(Protocol.Command));
			obj = null;
		}
		return obj;
	}

	/// <summary>
	/// Writes version as an always-present varint field 1, then id, name and data as fields 2 to 4,
	/// each only when non-null. The numbering differs from Command, where field 3 is gameVersion
	/// and field 4 is name.
	/// </summary>
	static void Write(Protocol.Message obj, ProtoBuf.ProtoWriter dest)
	{
		if(obj.GetType() != typeof(Protocol.Message)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Protocol.Message), obj.GetType());
		int tmp0 = obj.version;
		ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
		ProtoBuf.ProtoWriter.WriteInt32(tmp0, dest);
		string tmp1 = obj.id;
		if(tmp1 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(tmp1, dest);
		}
		string tmp2 = obj.name;
		if(tmp2 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(tmp2, dest);
		}
		byte[] tmp3 = obj.data;
		if(tmp3 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteBytes(tmp3, dest);
		}
	}

	/// <summary>
	/// Unlike the Command reader, this one builds a Message whenever obj is null, either at the
	/// first field it meets or after an empty input. A caller can pass null and still always get an
	/// instance back. Every reader that follows uses this pattern, except those for
	/// InitializeGameCommand, LoginCommand, SignUpCommand, RecordJumpCommand, ResetPasswordCommand
	/// and SetPasswordCommand.
	/// </summary>
	static Protocol.Message Read(Protocol.Message obj, ProtoBuf.ProtoReader source)
	{
		int fieldNumber;
		while((fieldNumber = source.ReadFieldHeader()) > 0) switch(fieldNumber)
			{
				case 1:
					if(obj == null)
					{
						Protocol.Message tmp0 = new Protocol.Message();
						// The new instance is registered with the reader through NoteObject right
						// after construction and before any field is stored into it. Every case
						// repeats this step, so registration happens at most once per call: after
						// the first field, obj is no longer null.
						ProtoBuf.ProtoReader.NoteObject(tmp0, source);
						obj = tmp0;
					}
					{
						int tmp1 = source.ReadInt32();
						obj.version = tmp1;
					}
					break;
				case 2:
					if(obj == null)
					{
						Protocol.Message tmp2 = new Protocol.Message();
						ProtoBuf.ProtoReader.NoteObject(tmp2, source);
						obj = tmp2;
					}
					{
						string tmp3 = source.ReadString();
						if(tmp3 != null) obj.id = tmp3;
					}
					break;
				case 3:
					if(obj == null)
					{
						Protocol.Message tmp4 = new Protocol.Message();
						ProtoBuf.ProtoReader.NoteObject(tmp4, source);
						obj = tmp4;
					}
					{
						string tmp5 = source.ReadString();
						if(tmp5 != null) obj.name = tmp5;
					}
					break;
				case 4:
					if(obj == null)
					{
						Protocol.Message tmp6 = new Protocol.Message();
						ProtoBuf.ProtoReader.NoteObject(tmp6, source);
						obj = tmp6;
					}
					{
						// Bytes are appended to any data already present, as in the Command
						// reader, not overwritten.
						byte[] tmp7 = ProtoBuf.ProtoReader.AppendBytes(obj.data, source);
						if(tmp7 != null) obj.data = tmp7;
					}
					break;
				default:
					if(obj == null)
					{
						Protocol.Message tmp8 = new Protocol.Message();
						ProtoBuf.ProtoReader.NoteObject(tmp8, source);
						obj = tmp8;
					}
					source.SkipField();
					break;
			}
		// An empty Message body contains no fields, so no case ran. A fresh instance is created
		// here so the method never returns null.
		if(obj == null)
		{
			Protocol.Message tmp9 = new Protocol.Message();
			ProtoBuf.ProtoReader.NoteObject(tmp9, source);
			obj = tmp9;
		}
		return obj;
	}

	/// <summary>
	/// Writes email and nickname as fields 1 and 2 when they are non-null, and mark as field 3 only
	/// when it is non-zero. Called on its own through key 2, and also nested inside JumpRecord,
	/// LoginMessage and SignUpMessage.
	/// </summary>
	static void Write(Protocol.Player obj, ProtoBuf.ProtoWriter dest)
	{
		if(obj.GetType() != typeof(Protocol.Player)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Protocol.Player), obj.GetType());
		string tmp0 = obj.email;
		if(tmp0 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(tmp0, dest);
		}
		string tmp1 = obj.nickname;
		if(tmp1 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(tmp1, dest);
		}
		// Unlike the version field of Command, mark is omitted when it is 0. A reader then leaves
		// mark at whatever the target already holds; for a newly created Player, that is the value
		// the constructor gives it.
		int tmp2 = obj.mark;
		if(tmp2 != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteInt32(tmp2, dest);
		}
	}

	/// <summary>
	/// Reads fields 1 to 3 into obj, creating a Player when obj is null. When it is called for a
	/// nested player, obj is the parent's current player, so fields read here merge into that
	/// existing object.
	/// </summary>
	static Protocol.Player Read(Protocol.Player obj, ProtoBuf.ProtoReader source)
	{
		int fieldNumber;
		while((fieldNumber = source.ReadFieldHeader()) > 0) switch(fieldNumber)
			{
				case 1:
					if(obj == null)
					{
						Protocol.Player tmp0 = new Protocol.Player();
						ProtoBuf.ProtoReader.NoteObject(tmp0, source);
						obj = tmp0;
					}
					{
						string tmp1 = source.ReadString();
						if(tmp1 != null) obj.email = tmp1;
					}
					break;
				case 2:
					if(obj == null)
					{
						Protocol.Player tmp2 = new Protocol.Player();
						ProtoBuf.ProtoReader.NoteObject(tmp2, source);
						obj = tmp2;
					}
					{
						string tmp3 = source.ReadString();
						if(tmp3 != null) obj.nickname = tmp3;
					}
					break;
				case 3:
					if(obj == null)
					{
						Protocol.Player tmp4 = new Protocol.Player();
						ProtoBuf.ProtoReader.NoteObject(tmp4, source);
						obj = tmp4;
					}
					{
						// Any varint value decodes here, including an explicit 0, even though the
						// writer never sends 0 for mark.
						int tmp5 = source.ReadInt32();
						obj.mark = tmp5;
					}
					break;
				default:
					if(obj == null)
					{
						Protocol.Player tmp6 = new Protocol.Player();
						ProtoBuf.ProtoReader.NoteObject(tmp6, source);
						obj = tmp6;
					}
					source.SkipField();
					break;
			}
		if(obj == null)
		{
			Protocol.Player tmp7 = new Protocol.Player();
			ProtoBuf.ProtoReader.NoteObject(tmp7, source);
			obj = tmp7;
		}
		return obj;
	}

	/// <summary>
	/// Writes name, displayName, the four visibility and activity strings, and text as
	/// length-delimited fields when they are non-null. priority goes out as varint field 7 even
	/// when it is 0. Each facet is written as its own field 9 entry.
	/// </summary>
	static void Write(Protocol.Challenge obj, ProtoBuf.ProtoWriter dest)
	{
		if(obj.GetType() != typeof(Protocol.Challenge)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Protocol.Challenge), obj.GetType());
		string tmp0 = obj.name;
		if(tmp0 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(tmp0, dest);
		}
		string tmp1 = obj.displayName;
		if(tmp1 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(tmp1, dest);
		}
		string tmp2 = obj.visibleFrom;
		if(tmp2 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(tmp2, dest);
		}
		string tmp3 = obj.visibleUntil;
		if(tmp3 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(tmp3, dest);
		}
		string tmp4 = obj.activeFrom;
		if(tmp4 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(tmp4, dest);
		}
		string tmp5 = obj.activeUntil;
		if(tmp5 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(tmp5, dest);
		}
		// priority has no zero check, so field 7 is always present in a written Challenge.
		int tmp6 = obj.priority;
		ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.Variant, dest);
		ProtoBuf.ProtoWriter.WriteInt32(tmp6, dest);
		string tmp7 = obj.text;
		if(tmp7 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(tmp7, dest);
		}
		// Repeated field 9 is written unpacked: each Facet gets its own header and its own
		// length-delimited body, so a list of 3 facets produces three field 9 entries. A null list
		// writes nothing, and so does an empty list.
		System.Collections.Generic.List<Protocol.Facet> tmp8 = obj.facets;
		if(tmp8 != null)
		{
			using(System.Collections.Generic.List<Protocol.Facet>.Enumerator en = tmp8.GetEnumerator())
				while(en.MoveNext())
				{
					Protocol.Facet tmp9 = en.Current;
					ProtoBuf.ProtoWriter.WriteFieldHeader(9, ProtoBuf.WireType.String, dest);
					// StartSubItem opens the length-delimited body of the nested Facet, and
					// EndSubItem closes it once Write has emitted the Facet's fields. The two
					// calls must pair up around exactly one nested write, otherwise the length
					// framing breaks.
					ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(tmp9, dest);
					Write(tmp9, dest);
					ProtoBuf.ProtoWriter.EndSubItem(token, dest);
				}
		}
	}

	/// <summary>
	/// Reads fields 1 to 9 into obj, creating a Challenge when obj is null. Called directly through
	/// key 3, and for each element of the challenges list in InitializeGameMessage, where obj is
	/// always null.
	/// </summary>
	static Protocol.Challenge Read(Protocol.Challenge obj, ProtoBuf.ProtoReader source)
	{
		int fieldNumber;
		while((fieldNumber = source.ReadFieldHeader()) > 0) switch(fieldNumber)
			{
				case 1:
					if(obj == null)
					{
						Protocol.Challenge tmp0 = new Protocol.Challenge();
						ProtoBuf.ProtoReader.NoteObject(tmp0, source);
						obj = tmp0;
					}
					{
						string tmp1 = source.ReadString();
						if(tmp1 != null) obj.name = tmp1;
					}
					break;
				case 2:
					if(obj == null)
					{
						Protocol.Challenge tmp2 = new Protocol.Challenge();
						ProtoBuf.ProtoReader.NoteObject(tmp2, source);
						obj = tmp2;
					}
					{
						string tmp3 = source.ReadString();
						if(tmp3 != null) obj.displayName = tmp3;
					}
					break;
				case 3:
					if(obj == null)
					{
						Protocol.Challenge tmp4 = new Protocol.Challenge();
						ProtoBuf.ProtoReader.NoteObject(tmp4, source);
						obj = tmp4;
					}
					{
						string tmp5 = source.ReadString();
						if(tmp5 != null) obj.visibleFrom = tmp5;
					}
					break;
				case 4:
					if(obj == null)
					{
						Protocol.Challenge tmp6 = new Protocol.Challenge();
						ProtoBuf.ProtoReader.NoteObject(tmp6, source);
						obj = tmp6;
					}
					{
						string tmp7 = source.ReadString();
						if(tmp7 != null) obj.visibleUntil = tmp7;
					}
					break;
				case 5:
					if(obj == null)
					{
						Protocol.Challenge tmp8 = new Protocol.Challenge();
						ProtoBuf.ProtoReader.NoteObject(tmp8, source);
						obj = tmp8;
					}
					{
						string tmp9 = source.ReadString();
						if(tmp9 != null) obj.activeFrom = tmp9;
					}
					break;
				case 6:
					if(obj == null)
					{
						Protocol.Challenge tmp10 = new Protocol.Challenge();
						ProtoBuf.ProtoReader.NoteObject(tmp10, source);
						obj = tmp10;
					}
					{
						string tmp11 = source.ReadString();
						if(tmp11 != null) obj.activeUntil = tmp11;
					}
					break;
				case 7:
					if(obj == null)
					{
						Protocol.Challenge tmp12 = new Protocol.Challenge();
						ProtoBuf.ProtoReader.NoteObject(tmp12, source);
						obj = tmp12;
					}
					{
						int tmp13 = source.ReadInt32();
						obj.priority = tmp13;
					}
					break;
				case 8:
					if(obj == null)
					{
						Protocol.Challenge tmp14 = new Protocol.Challenge();
						ProtoBuf.ProtoReader.NoteObject(tmp14, source);
						obj = tmp14;
					}
					{
						string tmp15 = source.ReadString();
						if(tmp15 != null) obj.text = tmp15;
					}
					break;
				case 9:
					if(obj == null)
					{
						Protocol.Challenge tmp16 = new Protocol.Challenge();
						ProtoBuf.ProtoReader.NoteObject(tmp16, source);
						obj = tmp16;
					}
					{
						// tmp17 is the list to fill, and tmp21 remembers the list that obj.facets
						// held on entry. When obj.facets is null, a new list is created. Otherwise
						// new facets are added to the existing list in place, after any facets it
						// already holds.
						System.Collections.Generic.List<Protocol.Facet> tmp17 = obj.facets, tmp21 = tmp17;
						if(tmp17 == null) tmp17 = new System.Collections.Generic.List<Protocol.Facet>();
						// Remembers field 9 so that the loop below keeps consuming back-to-back
						// entries that share this number.
						int field = source.FieldNumber;
						do
						{
							System.Collections.Generic.List<Protocol.Facet> tmp18 = tmp17;
							// Each element is framed like the writer's: StartSubItem limits
							// reading to the element's length, and EndSubItem returns to the
							// enclosing message.
							ProtoBuf.SubItemToken tmp19 = ProtoBuf.ProtoReader.StartSubItem(source);
							// Each element is read with a null target, so Read(Facet) builds a new
							// Facet for every entry instead of merging into an older one.
							Protocol.Facet tmp20 = Read((Protocol.Facet)null, source);
							ProtoBuf.ProtoReader.EndSubItem(tmp19, source);
							tmp18.Add(tmp20);
						} while(source.TryReadFieldHeader(field));
						// Assigns the list only when it is new. If obj.facets was null, tmp21 is
						// null, which differs from the fresh list, so obj.facets receives it. If
						// obj.facets already existed, both references match, tmp21 becomes null,
						// and no assignment is made because the items were added in place.
						tmp21 = ReferenceEquals(tmp21, tmp17) ? null : tmp17;
						if(tmp21 != null) obj.facets = tmp21;
					}
					break;
				default:
					if(obj == null)
					{
						Protocol.Challenge tmp22 = new Protocol.Challenge();
						ProtoBuf.ProtoReader.NoteObject(tmp22, source);
						obj = tmp22;
					}
					source.SkipField();
					break;
			}
		if(obj == null)
		{
			Protocol.Challenge tmp23 = new Protocol.Challenge();
			ProtoBuf.ProtoReader.NoteObject(tmp23, source);
			obj = tmp23;
		}
		return obj;
	}

	/// <summary>
	/// Writes name, type and value as fields 1 to 3, each only when non-null. value is raw bytes,
	/// not a string.
	/// </summary>
	static void Write(Protocol.Config obj, ProtoBuf.ProtoWriter dest)
	{
		if(obj.GetType() != typeof(Protocol.Config)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Protocol.Config), obj.GetType());
		string tmp0 = obj.name;
		if(tmp0 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(tmp0, dest);
		}
		string tmp1 = obj.type;
		if(tmp1 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(tmp1, dest);
		}
		byte[] tmp2 = obj.value;
		if(tmp2 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteBytes(tmp2, dest);
		}
	}

	/// <summary>
	/// Reads a Config, creating one when obj is null. InitializeGameMessage calls it once per
	/// element of the configs list, always with a null target.
	/// </summary>
	static Protocol.Config Read(Protocol.Config obj, ProtoBuf.ProtoReader source)
	{
		int fieldNumber;
		while((fieldNumber = source.ReadFieldHeader()) > 0) switch(fieldNumber)
			{
				case 1:
					if(obj == null)
					{
						Protocol.Config tmp0 = new Protocol.Config();
						ProtoBuf.ProtoReader.NoteObject(tmp0, source);
						obj = tmp0;
					}
					{
						string tmp1 = source.ReadString();
						if(tmp1 != null) obj.name = tmp1;
					}
					break;
				case 2:
					if(obj == null)
					{
						Protocol.Config tmp2 = new Protocol.Config();
						ProtoBuf.ProtoReader.NoteObject(tmp2, source);
						obj = tmp2;
					}
					{
						string tmp3 = source.ReadString();
						if(tmp3 != null) obj.type = tmp3;
					}
					break;
				case 3:
					if(obj == null)
					{
						Protocol.Config tmp4 = new Protocol.Config();
						ProtoBuf.ProtoReader.NoteObject(tmp4, source);
						obj = tmp4;
					}
					{
						// Incoming bytes are appended to any value already present, so two field 3
						// entries end up concatenated.
						byte[] tmp5 = ProtoBuf.ProtoReader.AppendBytes(obj.value, source);
						if(tmp5 != null) obj.value = tmp5;
					}
					break;
				default:
					if(obj == null)
					{
						Protocol.Config tmp6 = new Protocol.Config();
						ProtoBuf.ProtoReader.NoteObject(tmp6, source);
						obj = tmp6;
					}
					source.SkipField();
					break;
			}
		if(obj == null)
		{
			Protocol.Config tmp7 = new Protocol.Config();
			ProtoBuf.ProtoReader.NoteObject(tmp7, source);
			obj = tmp7;
		}
		return obj;
	}

	/// <summary>
	/// Has the same layout as Config: name and type as strings in fields 1 and 2, and the obj byte
	/// array in field 3, each only when non-null.
	/// </summary>
	static void Write(Protocol.Facet obj, ProtoBuf.ProtoWriter dest)
	{
		if(obj.GetType() != typeof(Protocol.Facet)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Protocol.Facet), obj.GetType());
		string tmp0 = obj.name;
		if(tmp0 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(tmp0, dest);
		}
		string tmp1 = obj.type;
		if(tmp1 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(tmp1, dest);
		}
		byte[] tmp2 = obj.obj;
		if(tmp2 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteBytes(tmp2, dest);
		}
	}

	/// <summary>
	/// Reads a Facet, creating one when obj is null. Each element of the facets list in Challenge
	/// arrives here with a null target.
	/// </summary>
	static Protocol.Facet Read(Protocol.Facet obj, ProtoBuf.ProtoReader source)
	{
		int fieldNumber;
		while((fieldNumber = source.ReadFieldHeader()) > 0) switch(fieldNumber)
			{
				case 1:
					if(obj == null)
					{
						Protocol.Facet tmp0 = new Protocol.Facet();
						ProtoBuf.ProtoReader.NoteObject(tmp0, source);
						obj = tmp0;
					}
					{
						string tmp1 = source.ReadString();
						if(tmp1 != null) obj.name = tmp1;
					}
					break;
				case 2:
					if(obj == null)
					{
						Protocol.Facet tmp2 = new Protocol.Facet();
						ProtoBuf.ProtoReader.NoteObject(tmp2, source);
						obj = tmp2;
					}
					{
						string tmp3 = source.ReadString();
						if(tmp3 != null) obj.type = tmp3;
					}
					break;
				case 3:
					if(obj == null)
					{
						Protocol.Facet tmp4 = new Protocol.Facet();
						ProtoBuf.ProtoReader.NoteObject(tmp4, source);
						obj = tmp4;
					}
					{
						// Incoming bytes are appended to the existing obj array rather than
						// replacing it.
						byte[] tmp5 = ProtoBuf.ProtoReader.AppendBytes(obj.obj, source);
						if(tmp5 != null) obj.obj = tmp5;
					}
					break;
				default:
					if(obj == null)
					{
						Protocol.Facet tmp6 = new Protocol.Facet();
						ProtoBuf.ProtoReader.NoteObject(tmp6, source);
						obj = tmp6;
					}
					source.SkipField();
					break;
			}
		if(obj == null)
		{
			Protocol.Facet tmp7 = new Protocol.Facet();
			ProtoBuf.ProtoReader.NoteObject(tmp7, source);
			obj = tmp7;
		}
		return obj;
	}

	/// <summary>
	/// Writes the six score and challenge strings as fields 1 to 6 when they are non-null. The
	/// player is then written as a nested message in field 7. Field numbers differ from
	/// RecordJumpCommand, where challenge is field 1 and the score strings are fields 2 to 5.
	/// </summary>
	static void Write(Protocol.JumpRecord obj, ProtoBuf.ProtoWriter dest)
	{
		if(obj.GetType() != typeof(Protocol.JumpRecord)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Protocol.JumpRecord), obj.GetType());
		string tmp0 = obj.exactPoints;
		if(tmp0 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(tmp0, dest);
		}
		string tmp1 = obj.points;
		if(tmp1 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(tmp1, dest);
		}
		string tmp2 = obj.distance;
		if(tmp2 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(tmp2, dest);
		}
		string tmp3 = obj.windPoints;
		if(tmp3 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(tmp3, dest);
		}
		string tmp4 = obj.posePoints;
		if(tmp4 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(tmp4, dest);
		}
		string tmp5 = obj.challenge;
		if(tmp5 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(tmp5, dest);
		}
		// A non-null player is written as a length-delimited sub-item holding Player's own fields
		// 1 to 3. A null player writes nothing for field 7.
		Protocol.Player tmp6 = obj.player;
		if(tmp6 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.String, dest);
			ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(tmp6, dest);
			Write(tmp6, dest);
			ProtoBuf.ProtoWriter.EndSubItem(token, dest);
		}
	}

	/// <summary>
	/// Reads a JumpRecord, creating one when obj is null. Reached through key 6, nested in
	/// ResultMessage with the parent's current jumpRecord as target, and for each element of the
	/// jumps list in HighScoreMessage with a null target.
	/// </summary>
	static Protocol.JumpRecord Read(Protocol.JumpRecord obj, ProtoBuf.ProtoReader source)
	{
		int fieldNumber;
		while((fieldNumber = source.ReadFieldHeader()) > 0) switch(fieldNumber)
			{
				case 1:
					if(obj == null)
					{
						Protocol.JumpRecord tmp0 = new Protocol.JumpRecord();
						ProtoBuf.ProtoReader.NoteObject(tmp0, source);
						obj = tmp0;
					}
					{
						string tmp1 = source.ReadString();
						if(tmp1 != null) obj.exactPoints = tmp1;
					}
					break;
				case 2:
					if(obj == null)
					{
						Protocol.JumpRecord tmp2 = new Protocol.JumpRecord();
						ProtoBuf.ProtoReader.NoteObject(tmp2, source);
						obj = tmp2;
					}
					{
						string tmp3 = source.ReadString();
						if(tmp3 != null) obj.points = tmp3;
					}
					break;
				case 3:
					if(obj == null)
					{
						Protocol.JumpRecord tmp4 = new Protocol.JumpRecord();
						ProtoBuf.ProtoReader.NoteObject(tmp4, source);
						obj = tmp4;
					}
					{
						string tmp5 = source.ReadString();
						if(tmp5 != null) obj.distance = tmp5;
					}
					break;
				case 4:
					if(obj == null)
					{
						Protocol.JumpRecord tmp6 = new Protocol.JumpRecord();
						ProtoBuf.ProtoReader.NoteObject(tmp6, source);
						obj = tmp6;
					}
					{
						string tmp7 = source.ReadString();
						if(tmp7 != null) obj.windPoints = tmp7;
					}
					break;
				case 5:
					if(obj == null)
					{
						Protocol.JumpRecord tmp8 = new Protocol.JumpRecord();
						ProtoBuf.ProtoReader.NoteObject(tmp8, source);
						obj = tmp8;
					}
					{
						string tmp9 = source.ReadString();
						if(tmp9 != null) obj.posePoints = tmp9;
					}
					break;
				case 6:
					if(obj == null)
					{
						Protocol.JumpRecord tmp10 = new Protocol.JumpRecord();
						ProtoBuf.ProtoReader.NoteObject(tmp10, source);
						obj = tmp10;
					}
					{
						string tmp11 = source.ReadString();
						if(tmp11 != null) obj.challenge = tmp11;
					}
					break;
				case 7:
					if(obj == null)
					{
						Protocol.JumpRecord tmp12 = new Protocol.JumpRecord();
						ProtoBuf.ProtoReader.NoteObject(tmp12, source);
						obj = tmp12;
					}
					{
						// Passes the current player as the target, so a second field 7 merges into
						// the Player built by the first rather than replacing it. Read(Player)
						// creates a Player only when obj.player is null.
						Protocol.Player tmp13 = obj.player;
						ProtoBuf.SubItemToken tmp14 = ProtoBuf.ProtoReader.StartSubItem(source);
						Protocol.Player tmp15 = Read(tmp13, source);
						ProtoBuf.ProtoReader.EndSubItem(tmp14, source);
						// Read(Player) returns either the merged existing Player or the one it
						// created, and that result is stored back on the record.
						if(tmp15 != null) obj.player = tmp15;
					}
					break;
				default:
					if(obj == null)
					{
						Protocol.JumpRecord tmp18 = new Protocol.JumpRecord();
						ProtoBuf.ProtoReader.NoteObject(tmp18, source);
						obj = tmp18;
					}
					source.SkipField();
					break;
			}
		if(obj == null)
		{
			Protocol.JumpRecord tmp19 = new Protocol.JumpRecord();
			ProtoBuf.ProtoReader.NoteObject(tmp19, source);
			obj = tmp19;
		}
		return obj;
	}

	/// <summary>
	/// Writes lastUpdateTime as varint field 1, with no zero check, so every written
	/// InitializeGameCommand carries exactly this one field.
	/// </summary>
	static void Write(Protocol.InitializeGameCommand obj, ProtoBuf.ProtoWriter dest)
	{
		if(obj.GetType() != typeof(Protocol.InitializeGameCommand)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Protocol.InitializeGameCommand), obj.GetType());
		long tmp0 = obj.lastUpdateTime;
		ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
		ProtoBuf.ProtoWriter.WriteInt64(tmp0, dest);
	}

	/// <summary>
	/// Like the Command reader, this needs a caller-supplied instance. A null obj throws at the
	/// first field, or after the loop when the input is empty.
	/// </summary>
	static Protocol.InitializeGameCommand Read(Protocol.InitializeGameCommand obj, ProtoBuf.ProtoReader source)
	{
		int fieldNumber;
		while((fieldNumber = source.ReadFieldHeader()) > 0) switch(fieldNumber)
			{
				case 1:
					if(obj == null)
					{
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(Protocol.InitializeGameCommand));
						obj = null;
					}
					{
						long tmp0 = source.ReadInt64();
						obj.lastUpdateTime = tmp0;
					}
					break;
				default:
					if(obj == null)
					{
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(Protocol.InitializeGameCommand));
						obj = null;
					}
					source.SkipField();
					break;
			}
		if(obj == null)
		{
			ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(Protocol.InitializeGameCommand));
			obj = null;
		}
		return obj;
	}

	/// <summary>
	/// Writes email and password as fields 1 and 2, each only when non-null. A LoginCommand with
	/// both values null produces an empty body.
	/// </summary>
	static void Write(Protocol.LoginCommand obj, ProtoBuf.ProtoWriter dest)
	{
		if(obj.GetType() != typeof(Protocol.LoginCommand)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Protocol.LoginCommand), obj.GetType());
		string tmp0 = obj.email;
		if(tmp0 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(tmp0, dest);
		}
		string tmp1 = obj.password;
		if(tmp1 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(tmp1, dest);
		}
	}

	/// <summary>
	/// Fills a supplied LoginCommand. With obj null it throws on any field, and also throws on
	/// empty input.
	/// </summary>
	static Protocol.LoginCommand Read(Protocol.LoginCommand obj, ProtoBuf.ProtoReader source)
	{
		int fieldNumber;
		while((fieldNumber = source.ReadFieldHeader()) > 0) switch(fieldNumber)
			{
				case 1:
					if(obj == null)
					{
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(Protocol.LoginCommand));
						obj = null;
					}
					{
						string tmp0 = source.ReadString();
						if(tmp0 != null) obj.email = tmp0;
					}
					break;
				case 2:
					if(obj == null)
					{
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(Protocol.LoginCommand));
						obj = null;
					}
					{
						string tmp1 = source.ReadString();
						if(tmp1 != null) obj.password = tmp1;
					}
					break;
				default:
					if(obj == null)
					{
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(Protocol.LoginCommand));
						obj = null;
					}
					source.SkipField();
					break;
			}
		if(obj == null)
		{
			ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(Protocol.LoginCommand));
			obj = null;
		}
		return obj;
	}

	/// <summary>
	/// Writes email, password and nickname as fields 1 to 3, each only when non-null.
	/// </summary>
	static void Write(Protocol.SignUpCommand obj, ProtoBuf.ProtoWriter dest)
	{
		if(obj.GetType() != typeof(Protocol.SignUpCommand)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Protocol.SignUpCommand), obj.GetType());
		string tmp0 = obj.email;
		if(tmp0 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(tmp0, dest);
		}
		string tmp1 = obj.password;
		if(tmp1 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(tmp1, dest);
		}
		string tmp2 = obj.nickname;
		if(tmp2 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(tmp2, dest);
		}
	}

	/// <summary>
	/// Fills a supplied SignUpCommand. A null obj throws at the first field or at the end, in the
	/// same way as the Command reader.
	/// </summary>
	static Protocol.SignUpCommand Read(Protocol.SignUpCommand obj, ProtoBuf.ProtoReader source)
	{
		int fieldNumber;
		while((fieldNumber = source.ReadFieldHeader()) > 0) switch(fieldNumber)
			{
				case 1:
					if(obj == null)
					{
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(Protocol.SignUpCommand));
						obj = null;
					}
					{
						string tmp0 = source.ReadString();
						if(tmp0 != null) obj.email = tmp0;
					}
					break;
				case 2:
					if(obj == null)
					{
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(Protocol.SignUpCommand));
						obj = null;
					}
					{
						string tmp1 = source.ReadString();
						if(tmp1 != null) obj.password = tmp1;
					}
					break;
				case 3:
					if(obj == null)
					{
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(Protocol.SignUpCommand));
						obj = null;
					}
					{
						string tmp2 = source.ReadString();
						if(tmp2 != null) obj.nickname = tmp2;
					}
					break;
				default:
					if(obj == null)
					{
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(Protocol.SignUpCommand));
						obj = null;
					}
					source.SkipField();
					break;
			}
		if(obj == null)
		{
			ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(Protocol.SignUpCommand));
			obj = null;
		}
		return obj;
	}

	/// <summary>
	/// Writes challenge when it is non-null. myPosition is written only when true, and pageSize and
	/// firstResult only when non-zero. A request with every value at its default therefore produces
	/// an empty body.
	/// </summary>
	static void Write(Protocol.GetHighScoreCommand obj, ProtoBuf.ProtoWriter dest)
	{
		if(obj.GetType() != typeof(Protocol.GetHighScoreCommand)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Protocol.GetHighScoreCommand), obj.GetType());
		string tmp0 = obj.challenge;
		if(tmp0 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(tmp0, dest);
		}
		// false is never written. On read, a reused instance keeps its previous myPosition when
		// field 2 is absent, while a newly created one keeps its constructed value.
		bool tmp1 = obj.myPosition;
		if(tmp1)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteBoolean(tmp1, dest);
		}
		// pageSize and firstResult are skipped at 0. For example, pageSize 20 with firstResult 0
		// writes only field 3.
		int tmp2 = obj.pageSize;
		if(tmp2 != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteInt32(tmp2, dest);
		}
		int tmp3 = obj.firstResult;
		if(tmp3 != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteInt32(tmp3, dest);
		}
	}

	/// <summary>
	/// Unlike the other command readers that need a supplied instance, this one creates a
	/// GetHighScoreCommand when obj is null, including on empty input.
	/// </summary>
	static Protocol.GetHighScoreCommand Read(Protocol.GetHighScoreCommand obj, ProtoBuf.ProtoReader source)
	{
		int fieldNumber;
		while((fieldNumber = source.ReadFieldHeader()) > 0) switch(fieldNumber)
			{
				case 1:
					if(obj == null)
					{
						Protocol.GetHighScoreCommand tmp0 = new Protocol.GetHighScoreCommand();
						ProtoBuf.ProtoReader.NoteObject(tmp0, source);
						obj = tmp0;
					}
					{
						string tmp1 = source.ReadString();
						if(tmp1 != null) obj.challenge = tmp1;
					}
					break;
				case 2:
					if(obj == null)
					{
						Protocol.GetHighScoreCommand tmp2 = new Protocol.GetHighScoreCommand();
						ProtoBuf.ProtoReader.NoteObject(tmp2, source);
						obj = tmp2;
					}
					{
						// ReadBoolean accepts the varint written by WriteBoolean. Because only
						// true is ever sent, a value appearing here is in practice true.
						bool tmp3 = source.ReadBoolean();
						obj.myPosition = tmp3;
					}
					break;
				case 3:
					if(obj == null)
					{
						Protocol.GetHighScoreCommand tmp4 = new Protocol.GetHighScoreCommand();
						ProtoBuf.ProtoReader.NoteObject(tmp4, source);
						obj = tmp4;
					}
					{
						int tmp5 = source.ReadInt32();
						obj.pageSize = tmp5;
					}
					break;
				case 4:
					if(obj == null)
					{
						Protocol.GetHighScoreCommand tmp6 = new Protocol.GetHighScoreCommand();
						ProtoBuf.ProtoReader.NoteObject(tmp6, source);
						obj = tmp6;
					}
					{
						int tmp7 = source.ReadInt32();
						obj.firstResult = tmp7;
					}
					break;
				default:
					if(obj == null)
					{
						Protocol.GetHighScoreCommand tmp8 = new Protocol.GetHighScoreCommand();
						ProtoBuf.ProtoReader.NoteObject(tmp8, source);
						obj = tmp8;
					}
					source.SkipField();
					break;
			}
		if(obj == null)
		{
			Protocol.GetHighScoreCommand tmp9 = new Protocol.GetHighScoreCommand();
			ProtoBuf.ProtoReader.NoteObject(tmp9, source);
			obj = tmp9;
		}
		return obj;
	}

	/// <summary>
	/// Writes challenge as field 1, then exactPoints, points, distance, windPoints and posePoints
	/// as fields 2 to 6, and adDisplay bytes as field 7, each only when non-null.
	/// </summary>
	static void Write(Protocol.RecordJumpCommand obj, ProtoBuf.ProtoWriter dest)
	{
		if(obj.GetType() != typeof(Protocol.RecordJumpCommand)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Protocol.RecordJumpCommand), obj.GetType());
		string tmp0 = obj.challenge;
		if(tmp0 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(tmp0, dest);
		}
		string tmp1 = obj.exactPoints;
		if(tmp1 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(tmp1, dest);
		}
		string tmp2 = obj.points;
		if(tmp2 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(tmp2, dest);
		}
		string tmp3 = obj.distance;
		if(tmp3 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(tmp3, dest);
		}
		string tmp4 = obj.windPoints;
		if(tmp4 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(tmp4, dest);
		}
		string tmp5 = obj.posePoints;
		if(tmp5 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(tmp5, dest);
		}
		// adDisplay is raw bytes sent as length-delimited field 7. An empty array is still
		// written.
		byte[] tmp6 = obj.adDisplay;
		if(tmp6 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteBytes(tmp6, dest);
		}
	}

	/// <summary>
	/// Fills a supplied RecordJumpCommand. When obj is null, it throws on the first field or on
	/// empty input.
	/// </summary>
	static Protocol.RecordJumpCommand Read(Protocol.RecordJumpCommand obj, ProtoBuf.ProtoReader source)
	{
		int fieldNumber;
		while((fieldNumber = source.ReadFieldHeader()) > 0) switch(fieldNumber)
			{
				case 1:
					if(obj == null)
					{
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(Protocol.RecordJumpCommand));
						obj = null;
					}
					{
						string tmp0 = source.ReadString();
						if(tmp0 != null) obj.challenge = tmp0;
					}
					break;
				case 2:
					if(obj == null)
					{
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(Protocol.RecordJumpCommand));
						obj = null;
					}
					{
						string tmp1 = source.ReadString();
						if(tmp1 != null) obj.exactPoints = tmp1;
					}
					break;
				case 3:
					if(obj == null)
					{
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(Protocol.RecordJumpCommand));
						obj = null;
					}
					{
						string tmp2 = source.ReadString();
						if(tmp2 != null) obj.points = tmp2;
					}
					break;
				case 4:
					if(obj == null)
					{
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(Protocol.RecordJumpCommand));
						obj = null;
					}
					{
						string tmp3 = source.ReadString();
						if(tmp3 != null) obj.distance = tmp3;
					}
					break;
				case 5:
					if(obj == null)
					{
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(Protocol.RecordJumpCommand));
						obj = null;
					}
					{
						string tmp4 = source.ReadString();
						if(tmp4 != null) obj.windPoints = tmp4;
					}
					break;
				case 6:
					if(obj == null)
					{
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(Protocol.RecordJumpCommand));
						obj = null;
					}
					{
						string tmp5 = source.ReadString();
						if(tmp5 != null) obj.posePoints = tmp5;
					}
					break;
				case 7:
					if(obj == null)
					{
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(Protocol.RecordJumpCommand));
						obj = null;
					}
					{
						// AppendBytes adds the incoming bytes after any adDisplay bytes already on
						// the instance.
						byte[] tmp6 = ProtoBuf.ProtoReader.AppendBytes(obj.adDisplay, source);
						if(tmp6 != null) obj.adDisplay = tmp6;
					}
					break;
				default:
					if(obj == null)
					{
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(Protocol.RecordJumpCommand));
						obj = null;
					}
					source.SkipField();
					break;
			}
		if(obj == null)
		{
			ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(Protocol.RecordJumpCommand));
			obj = null;
		}
		return obj;
	}

	/// <summary>
	/// Writes email as field 1 when it is non-null; otherwise the body is empty.
	/// </summary>
	static void Write(Protocol.ResetPasswordCommand obj, ProtoBuf.ProtoWriter dest)
	{
		if(obj.GetType() != typeof(Protocol.ResetPasswordCommand)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Protocol.ResetPasswordCommand), obj.GetType());
		string tmp0 = obj.email;
		if(tmp0 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(tmp0, dest);
		}
	}

	/// <summary>
	/// Fills a supplied ResetPasswordCommand; a null obj throws.
	/// </summary>
	static Protocol.ResetPasswordCommand Read(Protocol.ResetPasswordCommand obj, ProtoBuf.ProtoReader source)
	{
		int fieldNumber;
		while((fieldNumber = source.ReadFieldHeader()) > 0) switch(fieldNumber)
			{
				case 1:
					if(obj == null)
					{
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(Protocol.ResetPasswordCommand));
						obj = null;
					}
					{
						string tmp0 = source.ReadString();
						if(tmp0 != null) obj.email = tmp0;
					}
					break;
				default:
					if(obj == null)
					{
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(Protocol.ResetPasswordCommand));
						obj = null;
					}
					source.SkipField();
					break;
			}
		if(obj == null)
		{
			ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(Protocol.ResetPasswordCommand));
			obj = null;
		}
		return obj;
	}

	/// <summary>
	/// Writes email, code and password as fields 1 to 3, each only when non-null.
	/// </summary>
	static void Write(Protocol.SetPasswordCommand obj, ProtoBuf.ProtoWriter dest)
	{
		if(obj.GetType() != typeof(Protocol.SetPasswordCommand)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Protocol.SetPasswordCommand), obj.GetType());
		string tmp0 = obj.email;
		if(tmp0 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(tmp0, dest);
		}
		string tmp1 = obj.code;
		if(tmp1 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(tmp1, dest);
		}
		string tmp2 = obj.password;
		if(tmp2 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(tmp2, dest);
		}
	}

	/// <summary>
	/// Fills a supplied SetPasswordCommand; a null obj throws at the first field or at the end.
	/// </summary>
	static Protocol.SetPasswordCommand Read(Protocol.SetPasswordCommand obj, ProtoBuf.ProtoReader source)
	{
		int fieldNumber;
		while((fieldNumber = source.ReadFieldHeader()) > 0) switch(fieldNumber)
			{
				case 1:
					if(obj == null)
					{
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(Protocol.SetPasswordCommand));
						obj = null;
					}
					{
						string tmp0 = source.ReadString();
						if(tmp0 != null) obj.email = tmp0;
					}
					break;
				case 2:
					if(obj == null)
					{
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(Protocol.SetPasswordCommand));
						obj = null;
					}
					{
						string tmp1 = source.ReadString();
						if(tmp1 != null) obj.code = tmp1;
					}
					break;
				case 3:
					if(obj == null)
					{
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(Protocol.SetPasswordCommand));
						obj = null;
					}
					{
						string tmp2 = source.ReadString();
						if(tmp2 != null) obj.password = tmp2;
					}
					break;
				default:
					if(obj == null)
					{
						ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(Protocol.SetPasswordCommand));
						obj = null;
					}
					source.SkipField();
					break;
			}
		if(obj == null)
		{
			ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(Protocol.SetPasswordCommand));
			obj = null;
		}
		return obj;
	}

	/// <summary>
	/// Writes status and token as fields 1 and 2 when they are non-null. A non-null player follows
	/// as nested field 3.
	/// </summary>
	static void Write(Protocol.LoginMessage obj, ProtoBuf.ProtoWriter dest)
	{
		if(obj.GetType() != typeof(Protocol.LoginMessage)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Protocol.LoginMessage), obj.GetType());
		string tmp0 = obj.status;
		if(tmp0 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(tmp0, dest);
		}
		string tmp1 = obj.token;
		if(tmp1 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(tmp1, dest);
		}
		Protocol.Player tmp2 = obj.player;
		if(tmp2 != null)
		{
			// The nested player uses the same sub-item framing as the other nested writes, with
			// Player's fields inside field 3.
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, dest);
			ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(tmp2, dest);
			Write(tmp2, dest);
			ProtoBuf.ProtoWriter.EndSubItem(token, dest);
		}
	}

	/// <summary>
	/// Reads a LoginMessage, creating one when obj is null, and merges any field 3 into the current
	/// player.
	/// </summary>
	static Protocol.LoginMessage Read(Protocol.LoginMessage obj, ProtoBuf.ProtoReader source)
	{
		int fieldNumber;
		while((fieldNumber = source.ReadFieldHeader()) > 0) switch(fieldNumber)
			{
				case 1:
					if(obj == null)
					{
						Protocol.LoginMessage tmp0 = new Protocol.LoginMessage();
						ProtoBuf.ProtoReader.NoteObject(tmp0, source);
						obj = tmp0;
					}
					{
						string tmp1 = source.ReadString();
						if(tmp1 != null) obj.status = tmp1;
					}
					break;
				case 2:
					if(obj == null)
					{
						Protocol.LoginMessage tmp2 = new Protocol.LoginMessage();
						ProtoBuf.ProtoReader.NoteObject(tmp2, source);
						obj = tmp2;
					}
					{
						string tmp3 = source.ReadString();
						if(tmp3 != null) obj.token = tmp3;
					}
					break;
				case 3:
					if(obj == null)
					{
						Protocol.LoginMessage tmp4 = new Protocol.LoginMessage();
						ProtoBuf.ProtoReader.NoteObject(tmp4, source);
						obj = tmp4;
					}
					{
						// Merging into the existing player means repeated field 3 entries combine
						// into one Player.
						Protocol.Player tmp5 = obj.player;
						ProtoBuf.SubItemToken tmp6 = ProtoBuf.ProtoReader.StartSubItem(source);
						Protocol.Player tmp7 = Read(tmp5, source);
						ProtoBuf.ProtoReader.EndSubItem(tmp6, source);
						if(tmp7 != null) obj.player = tmp7;
					}
					break;
				default:
					if(obj == null)
					{
						Protocol.LoginMessage tmp10 = new Protocol.LoginMessage();
						ProtoBuf.ProtoReader.NoteObject(tmp10, source);
						obj = tmp10;
					}
					source.SkipField();
					break;
			}
		if(obj == null)
		{
			Protocol.LoginMessage tmp11 = new Protocol.LoginMessage();
			ProtoBuf.ProtoReader.NoteObject(tmp11, source);
			obj = tmp11;
		}
		return obj;
	}

	/// <summary>
	/// Writes the player as nested field 1. When player is null, the message body is empty and
	/// reads back as an instance whose player is not set from the input.
	/// </summary>
	static void Write(Protocol.SignUpMessage obj, ProtoBuf.ProtoWriter dest)
	{
		if(obj.GetType() != typeof(Protocol.SignUpMessage)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Protocol.SignUpMessage), obj.GetType());
		Protocol.Player tmp0 = obj.player;
		if(tmp0 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
			ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(tmp0, dest);
			Write(tmp0, dest);
			ProtoBuf.ProtoWriter.EndSubItem(token, dest);
		}
	}

	/// <summary>
	/// Reads a SignUpMessage, creating one when obj is null. Field 1 is merged into the current
	/// player through Read(Player).
	/// </summary>
	static Protocol.SignUpMessage Read(Protocol.SignUpMessage obj, ProtoBuf.ProtoReader source)
	{
		int fieldNumber;
		while((fieldNumber = source.ReadFieldHeader()) > 0) switch(fieldNumber)
			{
				case 1:
					if(obj == null)
					{
						Protocol.SignUpMessage tmp0 = new Protocol.SignUpMessage();
						ProtoBuf.ProtoReader.NoteObject(tmp0, source);
						obj = tmp0;
					}
					{
						Protocol.Player tmp1 = obj.player;
						ProtoBuf.SubItemToken tmp2 = ProtoBuf.ProtoReader.StartSubItem(source);
						Protocol.Player tmp3 = Read(tmp1, source);
						ProtoBuf.ProtoReader.EndSubItem(tmp2, source);
						if(tmp3 != null) obj.player = tmp3;
					}
					break;
				default:
					if(obj == null)
					{
						Protocol.SignUpMessage tmp6 = new Protocol.SignUpMessage();
						ProtoBuf.ProtoReader.NoteObject(tmp6, source);
						obj = tmp6;
					}
					source.SkipField();
					break;
			}
		if(obj == null)
		{
			Protocol.SignUpMessage tmp7 = new Protocol.SignUpMessage();
			ProtoBuf.ProtoReader.NoteObject(tmp7, source);
			obj = tmp7;
		}
		return obj;
	}

	/// <summary>
	/// Writes timestamp as an always-present varint field 1, then each Config as its own field 2
	/// entry and each Challenge as its own field 3 entry. All configs come before any challenge.
	/// </summary>
	static void Write(Protocol.InitializeGameMessage obj, ProtoBuf.ProtoWriter dest)
	{
		if(obj.GetType() != typeof(Protocol.InitializeGameMessage)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Protocol.InitializeGameMessage), obj.GetType());
		long tmp0 = obj.timestamp;
		ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
		ProtoBuf.ProtoWriter.WriteInt64(tmp0, dest);
		// Configs are written unpacked, one length-delimited sub-item per element. A null list
		// writes nothing, and so does an empty one.
		System.Collections.Generic.List<Protocol.Config> tmp1 = obj.configs;
		if(tmp1 != null)
		{
			using(System.Collections.Generic.List<Protocol.Config>.Enumerator en = tmp1.GetEnumerator())
				while(en.MoveNext())
				{
					Protocol.Config tmp2 = en.Current;
					ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
					ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(tmp2, dest);
					Write(tmp2, dest);
					ProtoBuf.ProtoWriter.EndSubItem(token, dest);
				}
		}
		// Each Challenge body also contains its own repeated facets, so nesting reaches three
		// levels: InitializeGameMessage, Challenge, Facet.
		System.Collections.Generic.List<Protocol.Challenge> tmp3 = obj.challenges;
		if(tmp3 != null)
		{
			using(System.Collections.Generic.List<Protocol.Challenge>.Enumerator en = tmp3.GetEnumerator())
				while(en.MoveNext())
				{
					Protocol.Challenge tmp4 = en.Current;
					ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, dest);
					ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(tmp4, dest);
					Write(tmp4, dest);
					ProtoBuf.ProtoWriter.EndSubItem(token, dest);
				}
		}
	}

	/// <summary>
	/// Reads an InitializeGameMessage, creating one when obj is null. Fields 2 and 3 build or
	/// extend the configs and challenges lists in the same way the Challenge reader handles facets.
	/// </summary>
	static Protocol.InitializeGameMessage Read(Protocol.InitializeGameMessage obj, ProtoBuf.ProtoReader source)
	{
		int fieldNumber;
		while((fieldNumber = source.ReadFieldHeader()) > 0) switch(fieldNumber)
			{
				case 1:
					if(obj == null)
					{
						Protocol.InitializeGameMessage tmp0 = new Protocol.InitializeGameMessage();
						ProtoBuf.ProtoReader.NoteObject(tmp0, source);
						obj = tmp0;
					}
					{
						long tmp1 = source.ReadInt64();
						obj.timestamp = tmp1;
					}
					break;
				case 2:
					if(obj == null)
					{
						Protocol.InitializeGameMessage tmp2 = new Protocol.InitializeGameMessage();
						ProtoBuf.ProtoReader.NoteObject(tmp2, source);
						obj = tmp2;
					}
					{
						// When obj.configs is null, a new list is created and assigned at the end.
						// Otherwise configs are added in place after those already present.
						System.Collections.Generic.List<Protocol.Config> tmp3 = obj.configs, tmp7 = tmp3;
						if(tmp3 == null) tmp3 = new System.Collections.Generic.List<Protocol.Config>();
						int field = source.FieldNumber;
						do
						{
							System.Collections.Generic.List<Protocol.Config> tmp4 = tmp3;
							ProtoBuf.SubItemToken tmp5 = ProtoBuf.ProtoReader.StartSubItem(source);
							Protocol.Config tmp6 = Read((Protocol.Config)null, source);
							ProtoBuf.ProtoReader.EndSubItem(tmp5, source);
							tmp4.Add(tmp6);
						} while(source.TryReadFieldHeader(field));
						// Same rule as for facets: a new list is assigned to obj.configs, while an
						// existing list is left in place and no reassignment is made.
						tmp7 = ReferenceEquals(tmp7, tmp3) ? null : tmp3;
						if(tmp7 != null) obj.configs = tmp7;
					}
					break;
				case 3:
					if(obj == null)
					{
						Protocol.InitializeGameMessage tmp8 = new Protocol.InitializeGameMessage();
						ProtoBuf.ProtoReader.NoteObject(tmp8, source);
						obj = tmp8;
					}
					{
						// Builds or extends challenges. Each element is read with a null target,
						// so every entry becomes a new Challenge.
						System.Collections.Generic.List<Protocol.Challenge> tmp9 = obj.challenges, tmp13 = tmp9;
						if(tmp9 == null) tmp9 = new System.Collections.Generic.List<Protocol.Challenge>();
						int field = source.FieldNumber;
						do
						{
							System.Collections.Generic.List<Protocol.Challenge> tmp10 = tmp9;
							ProtoBuf.SubItemToken tmp11 = ProtoBuf.ProtoReader.StartSubItem(source);
							Protocol.Challenge tmp12 = Read((Protocol.Challenge)null, source);
							ProtoBuf.ProtoReader.EndSubItem(tmp11, source);
							tmp10.Add(tmp12);
						} while(source.TryReadFieldHeader(field));
						tmp13 = ReferenceEquals(tmp13, tmp9) ? null : tmp9;
						if(tmp13 != null) obj.challenges = tmp13;
					}
					break;
				default:
					if(obj == null)
					{
						Protocol.InitializeGameMessage tmp14 = new Protocol.InitializeGameMessage();
						ProtoBuf.ProtoReader.NoteObject(tmp14, source);
						obj = tmp14;
					}
					source.SkipField();
					break;
			}
		if(obj == null)
		{
			Protocol.InitializeGameMessage tmp15 = new Protocol.InitializeGameMessage();
			ProtoBuf.ProtoReader.NoteObject(tmp15, source);
			obj = tmp15;
		}
		return obj;
	}

	/// <summary>
	/// Writes a non-null jumpRecord as nested field 1, then position as varint field 2 with no zero
	/// check. Keeping jumpRecord first preserves ascending field order.
	/// </summary>
	static void Write(Protocol.ResultMessage obj, ProtoBuf.ProtoWriter dest)
	{
		if(obj.GetType() != typeof(Protocol.ResultMessage)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Protocol.ResultMessage), obj.GetType());
		Protocol.JumpRecord tmp0 = obj.jumpRecord;
		if(tmp0 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
			ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(tmp0, dest);
			Write(tmp0, dest);
			ProtoBuf.ProtoWriter.EndSubItem(token, dest);
		}
		long tmp1 = obj.position;
		ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest);
		// position is an Int64 written as a varint; a position of 0 still produces field 2.
		ProtoBuf.ProtoWriter.WriteInt64(tmp1, dest);
	}

	/// <summary>
	/// Reads a ResultMessage, creating one when obj is null. Field 1 merges into the current
	/// jumpRecord, and its own player in turn merges through Read(Player).
	/// </summary>
	static Protocol.ResultMessage Read(Protocol.ResultMessage obj, ProtoBuf.ProtoReader source)
	{
		int fieldNumber;
		while((fieldNumber = source.ReadFieldHeader()) > 0) switch(fieldNumber)
			{
				case 1:
					if(obj == null)
					{
						Protocol.ResultMessage tmp0 = new Protocol.ResultMessage();
						ProtoBuf.ProtoReader.NoteObject(tmp0, source);
						obj = tmp0;
					}
					{
						// Passing obj.jumpRecord as the target makes a repeated field 1 extend the
						// same JumpRecord instead of replacing it.
						Protocol.JumpRecord tmp1 = obj.jumpRecord;
						ProtoBuf.SubItemToken tmp2 = ProtoBuf.ProtoReader.StartSubItem(source);
						Protocol.JumpRecord tmp3 = Read(tmp1, source);
						ProtoBuf.ProtoReader.EndSubItem(tmp2, source);
						if(tmp3 != null) obj.jumpRecord = tmp3;
					}
					break;
				case 2:
					if(obj == null)
					{
						Protocol.ResultMessage tmp6 = new Protocol.ResultMessage();
						ProtoBuf.ProtoReader.NoteObject(tmp6, source);
						obj = tmp6;
					}
					{
						long tmp7 = source.ReadInt64();
						obj.position = tmp7;
					}
					break;
				default:
					if(obj == null)
					{
						Protocol.ResultMessage tmp8 = new Protocol.ResultMessage();
						ProtoBuf.ProtoReader.NoteObject(tmp8, source);
						obj = tmp8;
					}
					source.SkipField();
					break;
			}
		if(obj == null)
		{
			Protocol.ResultMessage tmp9 = new Protocol.ResultMessage();
			ProtoBuf.ProtoReader.NoteObject(tmp9, source);
			obj = tmp9;
		}
		return obj;
	}

	/// <summary>
	/// Writes code, title and message as fields 1 to 3, each only when non-null.
	/// </summary>
	static void Write(Protocol.ErrorMessage obj, ProtoBuf.ProtoWriter dest)
	{
		if(obj.GetType() != typeof(Protocol.ErrorMessage)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Protocol.ErrorMessage), obj.GetType());
		string tmp0 = obj.code;
		if(tmp0 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(tmp0, dest);
		}
		string tmp1 = obj.title;
		if(tmp1 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(tmp1, dest);
		}
		string tmp2 = obj.message;
		if(tmp2 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(tmp2, dest);
		}
	}

	/// <summary>
	/// Reads an ErrorMessage, creating one when obj is null. Null strings never overwrite existing
	/// values.
	/// </summary>
	static Protocol.ErrorMessage Read(Protocol.ErrorMessage obj, ProtoBuf.ProtoReader source)
	{
		int fieldNumber;
		while((fieldNumber = source.ReadFieldHeader()) > 0) switch(fieldNumber)
			{
				case 1:
					if(obj == null)
					{
						Protocol.ErrorMessage tmp0 = new Protocol.ErrorMessage();
						ProtoBuf.ProtoReader.NoteObject(tmp0, source);
						obj = tmp0;
					}
					{
						string tmp1 = source.ReadString();
						if(tmp1 != null) obj.code = tmp1;
					}
					break;
				case 2:
					if(obj == null)
					{
						Protocol.ErrorMessage tmp2 = new Protocol.ErrorMessage();
						ProtoBuf.ProtoReader.NoteObject(tmp2, source);
						obj = tmp2;
					}
					{
						string tmp3 = source.ReadString();
						if(tmp3 != null) obj.title = tmp3;
					}
					break;
				case 3:
					if(obj == null)
					{
						Protocol.ErrorMessage tmp4 = new Protocol.ErrorMessage();
						ProtoBuf.ProtoReader.NoteObject(tmp4, source);
						obj = tmp4;
					}
					{
						string tmp5 = source.ReadString();
						if(tmp5 != null) obj.message = tmp5;
					}
					break;
				default:
					if(obj == null)
					{
						Protocol.ErrorMessage tmp6 = new Protocol.ErrorMessage();
						ProtoBuf.ProtoReader.NoteObject(tmp6, source);
						obj = tmp6;
					}
					source.SkipField();
					break;
			}
		if(obj == null)
		{
			Protocol.ErrorMessage tmp7 = new Protocol.ErrorMessage();
			ProtoBuf.ProtoReader.NoteObject(tmp7, source);
			obj = tmp7;
		}
		return obj;
	}

	/// <summary>
	/// Writes totalCount and firstResult as always-present varint fields 1 and 2, then each
	/// JumpRecord in jumps as its own field 3 entry.
	/// </summary>
	static void Write(Protocol.HighScoreMessage obj, ProtoBuf.ProtoWriter dest)
	{
		if(obj.GetType() != typeof(Protocol.HighScoreMessage)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Protocol.HighScoreMessage), obj.GetType());
		long tmp0 = obj.totalCount;
		ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
		ProtoBuf.ProtoWriter.WriteInt64(tmp0, dest);
		// Unlike firstResult in GetHighScoreCommand, this firstResult is written even when 0, so a
		// response always carries it.
		int tmp1 = obj.firstResult;
		ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest);
		ProtoBuf.ProtoWriter.WriteInt32(tmp1, dest);
		// Each JumpRecord is a nested sub-item, and its player, when present, is nested one level
		// deeper inside it.
		System.Collections.Generic.List<Protocol.JumpRecord> tmp2 = obj.jumps;
		if(tmp2 != null)
		{
			using(System.Collections.Generic.List<Protocol.JumpRecord>.Enumerator en = tmp2.GetEnumerator())
				while(en.MoveNext())
				{
					Protocol.JumpRecord tmp3 = en.Current;
					ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, dest);
					ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(tmp3, dest);
					Write(tmp3, dest);
					ProtoBuf.ProtoWriter.EndSubItem(token, dest);
				}
		}
	}

	/// <summary>
	/// Reads a HighScoreMessage, creating one when obj is null. Consecutive field 3 entries are
	/// gathered into jumps.
	/// </summary>
	static Protocol.HighScoreMessage Read(Protocol.HighScoreMessage obj, ProtoBuf.ProtoReader source)
	{
		int fieldNumber;
		while((fieldNumber = source.ReadFieldHeader()) > 0) switch(fieldNumber)
			{
				case 1:
					if(obj == null)
					{
						Protocol.HighScoreMessage tmp0 = new Protocol.HighScoreMessage();
						ProtoBuf.ProtoReader.NoteObject(tmp0, source);
						obj = tmp0;
					}
					{
						long tmp1 = source.ReadInt64();
						obj.totalCount = tmp1;
					}
					break;
				case 2:
					if(obj == null)
					{
						Protocol.HighScoreMessage tmp2 = new Protocol.HighScoreMessage();
						ProtoBuf.ProtoReader.NoteObject(tmp2, source);
						obj = tmp2;
					}
					{
						int tmp3 = source.ReadInt32();
						obj.firstResult = tmp3;
					}
					break;
				case 3:
					if(obj == null)
					{
						Protocol.HighScoreMessage tmp4 = new Protocol.HighScoreMessage();
						ProtoBuf.ProtoReader.NoteObject(tmp4, source);
						obj = tmp4;
					}
					{
						// A new jumps list is created when none exists and assigned afterwards. An
						// existing list is extended in place, so reading into a reused message
						// adds to the records it already holds.
						System.Collections.Generic.List<Protocol.JumpRecord> tmp5 = obj.jumps, tmp9 = tmp5;
						if(tmp5 == null) tmp5 = new System.Collections.Generic.List<Protocol.JumpRecord>();
						int field = source.FieldNumber;
						do
						{
							System.Collections.Generic.List<Protocol.JumpRecord> tmp6 = tmp5;
							ProtoBuf.SubItemToken tmp7 = ProtoBuf.ProtoReader.StartSubItem(source);
							Protocol.JumpRecord tmp8 = Read((Protocol.JumpRecord)null, source);
							ProtoBuf.ProtoReader.EndSubItem(tmp7, source);
							tmp6.Add(tmp8);
						} while(source.TryReadFieldHeader(field));
						tmp9 = ReferenceEquals(tmp9, tmp5) ? null : tmp5;
						if(tmp9 != null) obj.jumps = tmp9;
					}
					break;
				default:
					if(obj == null)
					{
						Protocol.HighScoreMessage tmp10 = new Protocol.HighScoreMessage();
						ProtoBuf.ProtoReader.NoteObject(tmp10, source);
						obj = tmp10;
					}
					source.SkipField();
					break;
			}
		if(obj == null)
		{
			Protocol.HighScoreMessage tmp11 = new Protocol.HighScoreMessage();
			ProtoBuf.ProtoReader.NoteObject(tmp11, source);
			obj = tmp11;
		}
		return obj;
	}

	/// <summary>
	/// Writes title and text as fields 1 and 2, each only when non-null.
	/// </summary>
	static void Write(Protocol.TextMessage obj, ProtoBuf.ProtoWriter dest)
	{
		if(obj.GetType() != typeof(Protocol.TextMessage)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Protocol.TextMessage), obj.GetType());
		string tmp0 = obj.title;
		if(tmp0 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(tmp0, dest);
		}
		string tmp1 = obj.text;
		if(tmp1 != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(tmp1, dest);
		}
	}

	/// <summary>
	/// Reads a TextMessage, creating one when obj is null.
	/// </summary>
	static Protocol.TextMessage Read(Protocol.TextMessage obj, ProtoBuf.ProtoReader source)
	{
		int fieldNumber;
		while((fieldNumber = source.ReadFieldHeader()) > 0) switch(fieldNumber)
			{
				case 1:
					if(obj == null)
					{
						Protocol.TextMessage tmp0 = new Protocol.TextMessage();
						ProtoBuf.ProtoReader.NoteObject(tmp0, source);
						obj = tmp0;
					}
					{
						string tmp1 = source.ReadString();
						if(tmp1 != null) obj.title = tmp1;
					}
					break;
				case 2:
					if(obj == null)
					{
						Protocol.TextMessage tmp2 = new Protocol.TextMessage();
						ProtoBuf.ProtoReader.NoteObject(tmp2, source);
						obj = tmp2;
					}
					{
						string tmp3 = source.ReadString();
						if(tmp3 != null) obj.text = tmp3;
					}
					break;
				default:
					if(obj == null)
					{
						Protocol.TextMessage tmp4 = new Protocol.TextMessage();
						ProtoBuf.ProtoReader.NoteObject(tmp4, source);
						obj = tmp4;
					}
					source.SkipField();
					break;
			}
		if(obj == null)
		{
			Protocol.TextMessage tmp5 = new Protocol.TextMessage();
			ProtoBuf.ProtoReader.NoteObject(tmp5, source);
			obj = tmp5;
		}
		return obj;
	}

	/// <summary>
	/// Performs only the exact-type check and writes no fields, so a serialized EmptyMessage has a
	/// zero-length body.
	/// </summary>
	static void Write(Protocol.EmptyMessage obj, ProtoBuf.ProtoWriter dest)
	{
		if(obj.GetType() != typeof(Protocol.EmptyMessage)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Protocol.EmptyMessage), obj.GetType());
	}

	/// <summary>
	/// Has no known fields: every field in the input is skipped. A new EmptyMessage is created when
	/// obj is null, so an instance is always returned.
	/// </summary>
	static Protocol.EmptyMessage Read(Protocol.EmptyMessage obj, ProtoBuf.ProtoReader source)
	{
		int fieldNumber;
		// Only the default case exists, so the loop just consumes and discards whatever fields the
		// input carries.
		while((fieldNumber = source.ReadFieldHeader()) > 0) switch(fieldNumber)
			{
				default:
					if(obj == null)
					{
						Protocol.EmptyMessage tmp0 = new Protocol.EmptyMessage();
						ProtoBuf.ProtoReader.NoteObject(tmp0, source);
						obj = tmp0;
					}
					source.SkipField();
					break;
			}
		if(obj == null)
		{
			Protocol.EmptyMessage tmp1 = new Protocol.EmptyMessage();
			ProtoBuf.ProtoReader.NoteObject(tmp1, source);
			obj = tmp1;
		}
		return obj;
	}

	/// <summary>
	/// Resolves a type to its key through the knownTypes table. For example, typeof(Protocol.Facet)
	/// yields 5, which Serialize and Deserialize route to the Facet overloads. Any type not in the
	/// table, including a subclass of a listed type, yields -1.
	/// </summary>
	protected override int GetKeyImpl(System.Type type)
	{
		int tmp;
		return knownTypes.TryGetValue(type, out tmp)? tmp : -1;
	}

	/// <summary>
	/// Casts value to the type registered under key and calls the matching Write overload. The cast
	/// requires value to be of that type; the Write overload then also rejects subtypes.
	/// </summary>
	protected override void Serialize(int key, object value, ProtoBuf.ProtoWriter dest)
	{
		// A key with no case, such as -1, falls through the switch and nothing is written.
		switch(key)
		{
			case 0:
				Write((Protocol.Command)value, dest);
				break;
			case 1:
				Write((Protocol.Message)value, dest);
				break;
			case 2:
				Write((Protocol.Player)value, dest);
				break;
			case 3:
				Write((Protocol.Challenge)value, dest);
				break;
			case 4:
				Write((Protocol.Config)value, dest);
				break;
			case 5:
				Write((Protocol.Facet)value, dest);
				break;
			case 6:
				Write((Protocol.JumpRecord)value, dest);
				break;
			case 7:
				Write((Protocol.InitializeGameCommand)value, dest);
				break;
			case 8:
				Write((Protocol.LoginCommand)value, dest);
				break;
			case 9:
				Write((Protocol.SignUpCommand)value, dest);
				break;
			case 10:
				Write((Protocol.GetHighScoreCommand)value, dest);
				break;
			case 11:
				Write((Protocol.RecordJumpCommand)value, dest);
				break;
			case 12:
				Write((Protocol.ResetPasswordCommand)value, dest);
				break;
			case 13:
				Write((Protocol.SetPasswordCommand)value, dest);
				break;
			case 14:
				Write((Protocol.LoginMessage)value, dest);
				break;
			case 15:
				Write((Protocol.SignUpMessage)value, dest);
				break;
			case 16:
				Write((Protocol.InitializeGameMessage)value, dest);
				break;
			case 17:
				Write((Protocol.ResultMessage)value, dest);
				break;
			case 18:
				Write((Protocol.ErrorMessage)value, dest);
				break;
			case 19:
				Write((Protocol.HighScoreMessage)value, dest);
				break;
			case 20:
				Write((Protocol.TextMessage)value, dest);
				break;
			case 21:
				Write((Protocol.EmptyMessage)value, dest);
				break;
		}
	}

	/// <summary>
	/// Casts value, which may be null, and calls the matching Read overload, returning the filled
	/// or newly created instance. With a null value, the readers for keys 0, 7, 8, 9, 11, 12 and 13
	/// throw instead of creating an object.
	/// </summary>
	protected override object Deserialize(int key, object value, ProtoBuf.ProtoReader source)
	{
		switch(key)
		{
			case 0:
				return Read((Protocol.Command)value, source);
			case 1:
				return Read((Protocol.Message)value, source);
			case 2:
				return Read((Protocol.Player)value, source);
			case 3:
				return Read((Protocol.Challenge)value, source);
			case 4:
				return Read((Protocol.Config)value, source);
			case 5:
				return Read((Protocol.Facet)value, source);
			case 6:
				return Read((Protocol.JumpRecord)value, source);
			case 7:
				return Read((Protocol.InitializeGameCommand)value, source);
			case 8:
				return Read((Protocol.LoginCommand)value, source);
			case 9:
				return Read((Protocol.SignUpCommand)value, source);
			case 10:
				return Read((Protocol.GetHighScoreCommand)value, source);
			case 11:
				return Read((Protocol.RecordJumpCommand)value, source);
			case 12:
				return Read((Protocol.ResetPasswordCommand)value, source);
			case 13:
				return Read((Protocol.SetPasswordCommand)value, source);
			case 14:
				return Read((Protocol.LoginMessage)value, source);
			case 15:
				return Read((Protocol.SignUpMessage)value, source);
			case 16:
				return Read((Protocol.InitializeGameMessage)value, source);
			case 17:
				return Read((Protocol.ResultMessage)value, source);
			case 18:
				return Read((Protocol.ErrorMessage)value, source);
			case 19:
				return Read((Protocol.HighScoreMessage)value, source);
			case 20:
				return Read((Protocol.TextMessage)value, source);
			case 21:
				return Read((Protocol.EmptyMessage)value, source);
		}
		// Reached only for a key with no case above. Nothing is read from source in that case.
		return null;
	}
}
