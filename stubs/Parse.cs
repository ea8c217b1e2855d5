// Stand-in for the Parse SDK and the game's Parse server: saved objects are kept in memory for the life of the program.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace Parse
{
	public class ParseObject
	{
		internal static List<ParseObject> s_Saved = new List<ParseObject>();
		internal string m_ClassName;
		Dictionary<string, object> m_Values = new Dictionary<string, object>();

		public ParseObject(string className) => m_ClassName = className;

		public object this[string key]
		{
			get => m_Values[key];
			set => m_Values[key] = value;
		}

		public T Get<T>(string key) => (T)Convert.ChangeType(m_Values[key], typeof(T));

		public Task SaveAsync()
		{
			if(!s_Saved.Contains(this))
				s_Saved.Add(this);
			return Task.CompletedTask;
		}
	}

	public class ParseQuery<T> where T : ParseObject
	{
		string m_ClassName, m_OrderKey, m_GreaterKey;
		double m_GreaterThan;
		int m_Limit = int.MaxValue;
		public static bool offline;

		public ParseQuery(string className) => m_ClassName = className;

		/// <summary>
		/// Unlike the Parse SDK, whose queries are immutable and return a new query from each call,
		/// this stub changes and returns the same query and keeps only one greater-than constraint.
		/// </summary>
		public ParseQuery<T> OrderByDescending(string key)
		{
			m_OrderKey = key;
			return this;
		}

		public ParseQuery<T> WhereGreaterThan(string key, object value)
		{
			m_GreaterKey = key;
			m_GreaterThan = Convert.ToDouble(value);
			return this;
		}

		public ParseQuery<T> Limit(int count)
		{
			m_Limit = count;
			return this;
		}

		IEnumerable<T> Matches() => ParseObject.s_Saved.OfType<T>().Where(o => o.m_ClassName == m_ClassName && (m_GreaterKey == null || Convert.ToDouble(o[m_GreaterKey]) > m_GreaterThan));

		public Task<IEnumerable<T>> FindAsync() => offline ? Task.FromException<IEnumerable<T>>(new Exception("offline")) : Task.FromResult<IEnumerable<T>>(Matches().OrderByDescending(o => Convert.ToDouble(o[m_OrderKey])).Take(m_Limit).ToList());

		public Task<int> CountAsync() => Task.FromResult(Matches().Count());
	}

	public static class ParseAnalytics
	{
		public static Task TrackAppOpenedAsync()
		{
			Debug.Log("Parse analytics: app opened");
			return Task.CompletedTask;
		}
	}
}
