// Stand-in for the Easy Save 2 plug-in: Save, Load and Exists on "file?tag=T&encrypt=true&password=P".
// One file under Application.persistentDataPath holds an entry a tag; each entry is AES-encrypted with its password.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class ES2
{
	public static void Save<T>(T data, string identifier)
	{
		var (file, tag, password) = Parse(identifier);
		var entries = Read(file);
		// Data is saved as its Convert.ToString text, so only values that Convert.ChangeType can
		// parse back round-trip, unlike Easy Save's typed storage.
		var plain = Encoding.UTF8.GetBytes(Convert.ToString(data));
		var nonce = RandomNumberGenerator.GetBytes(12);
		var sealedData = new byte[plain.Length];
		var tagBytes = new byte[16];
		using (var aes = new AesGcm(Key(password), 16)) aes.Encrypt(nonce, plain, sealedData, tagBytes);
		entries[tag] = Convert.ToBase64String(nonce.Concat(tagBytes).Concat(sealedData).ToArray());
		File.WriteAllLines(file, entries.Select(e => e.Key + "=" + e.Value));
	}

	public static T Load<T>(string identifier)
	{
		var (file, tag, password) = Parse(identifier);
		var entry = Convert.FromBase64String(Read(file)[tag]);
		var plain = new byte[entry.Length - 28];
		using (var aes = new AesGcm(Key(password), 16)) aes.Decrypt(entry[..12], entry[28..], entry[12..28], plain);
		return (T)Convert.ChangeType(Encoding.UTF8.GetString(plain), typeof(T));
	}

	public static bool Exists(string identifier)
	{
		var (file, tag, _) = Parse(identifier);
		return Read(file).ContainsKey(tag);
	}

	static (string file, string tag, string password) Parse(string identifier)
	{
		var parts = identifier.Split('?');
		var options = parts[1].Split('&').Select(o => o.Split('=')).ToDictionary(o => o[0], o => o[1]);
		return (Path.Combine(Application.persistentDataPath, parts[0]), options["tag"], options["password"]);
	}

	static Dictionary<string, string> Read(string file) =>
		File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=', 2)).ToDictionary(l => l[0], l => l[1]) : new Dictionary<string, string>();

	static byte[] Key(string password) => SHA256.HashData(Encoding.UTF8.GetBytes(password));
}
