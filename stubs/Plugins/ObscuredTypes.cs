// Stand-in for the Anti-Cheat Toolkit's ObscuredInt and ObscuredString: the value is held XOR-ed with a random key.
using System.Linq;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredInt
	{
		int key, hidden;

		public static implicit operator ObscuredInt(int value)
		{
			int key = UnityEngine.Random.Range(1, int.MaxValue);
			return new ObscuredInt { key = key, hidden = value ^ key };
		}

		public static implicit operator int(ObscuredInt o) => o.hidden ^ o.key;

		public override string ToString() => ((int)this).ToString();
	}

	public sealed class ObscuredString
	{
		char key;
		string hidden;

		public static implicit operator ObscuredString(string value)
		{
			char key = (char)UnityEngine.Random.Range(1, char.MaxValue);
			return new ObscuredString { key = key, hidden = Xor(value, key) };
		}

		public static implicit operator string(ObscuredString o) => o is null ? null : Xor(o.hidden, o.key);

		static string Xor(string s, char key) => new string(s.Select(c => (char)(c ^ key)).ToArray());

		public static bool operator ==(ObscuredString a, ObscuredString b) => (string)a == (string)b;
		public static bool operator !=(ObscuredString a, ObscuredString b) => !(a == b);
		public override bool Equals(object o) => o is ObscuredString s && this == s;
		public override int GetHashCode() => ((string)this).GetHashCode();
		public override string ToString() => this;
	}
}
