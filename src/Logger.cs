/*
 * Keeps one logger per Type in a process-wide registry, plus a shared list of log entries.
 * GetLogger creates or returns the logger for a type and clears the cached type array. Write
 * appends an entry and raises the dirty flag, which IsDirty reports once and then clears. A viewer
 * can poll IsDirty and then read entries by index through NumLogEntries and GetLogEntry. The
 * per-level methods take a message and an optional context and return without recording anything.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;

public class Logger
{
	public enum Level   { DEBUG, INFO, WARN, ERROR, EXCEPTION, DAMAGE, };
	/// <summary>
	/// Read-only record of one write; message holds the string form of the logged object, and st is
	/// always null because Write never captures a frame.
	/// </summary>
	struct LogEntry
	{
		public readonly Level             level;
		public readonly Type              type;
		public readonly object            message;
		public readonly UnityEngine.Object context;
		public readonly StackFrame        st;
		
		public LogEntry( Level level, Type type, object message, UnityEngine.Object context, StackFrame st )
		{
			this.level   = level;
			this.type    = type;
			this.message = message;
			this.context = context;
			this.st      = st;
		}
	}
	
	static Dictionary<Type,Logger> activeLoggers;
	static List<LogEntry>          logEntries;
	static bool                    isDirty;
	
	static Level[] logLevels;
	public  static Level[] LoggerLevels            { get { return logLevels; } }

	static Type[] loggerTypes;
	public  static ICollection<Type> LoggerTypes
	{
		get
		{
			// The array is built lazily from the dictionary keys and reused until GetLogger adds a
			// new type and sets it back to null.
			if( loggerTypes == null )
			{
				var types = activeLoggers.Keys;
				loggerTypes = new Type[types.Count];
				
				int index = 0;
				foreach( var type in types )
					loggerTypes[index++] = type;
			}
			return loggerTypes;
		}
	}

	public  static bool             HasStackFrames { get { return false; } }
	/// <summary>
	/// Reading resets the flag: it returns whether entries were added since the last read, so two
	/// readers polling it split the signal between them.
	/// </summary>
	public  static bool             IsDirty        { get { bool value = isDirty; isDirty = false; return value; } }
	public  static int              NumLogEntries  { get { return logEntries.Count; } }
	
	readonly Type              type;

	static Logger()
	{
		logLevels     = (Level[])Enum.GetValues(typeof(Level));
		activeLoggers = new Dictionary<Type,Logger>();
		logEntries    = new List<LogEntry>();
		isDirty       = false;
	}
	
	public static void GetLogEntry( int index, out Level level, out Type type, out object message )
	{
		// index must lie in 0..NumLogEntries-1, or the list indexer throws
		// ArgumentOutOfRangeException.
		level   = logEntries[index].level;
		type    = logEntries[index].type;
		message = logEntries[index].message;
	}
	
	public  static Logger GetLogger( Type type )
	{
		Logger result = null;
		// A repeat request for a type returns the same instance.
		if( !activeLoggers.TryGetValue( type, out result ) )
		{
			result = new Logger( type );
			activeLoggers.Add( type, result );
			loggerTypes = null;
		}
		return result;
	}
	
	private Logger( Type type ) { this.type = type; }
	
	public void Debug( object message ) { Debug( message, null ); }
	public void Debug( object message, UnityEngine.Object context ) { }
	
	public void Info( object message ) { Info( message, null ); }
	public void Info( object message, UnityEngine.Object context ) { }
	
	public void Warn( object message ) { Warn( message, null ); }
	public void Warn( object message, UnityEngine.Object context ) { }

	public void Error( object message ) { }
	public void Error( object message, UnityEngine.Object context ) { }

	public void Exception( Exception exception ) { Exception( exception, null ); }
	public void Exception( Exception exception, UnityEngine.Object context ) { }

	public void Damage( object message, UnityEngine.Object context ) { } 
	public void Damage( object message ) {Damage(message,null);}
	
	void Write( Level level, object message, UnityEngine.Object context )
	{
		StackFrame           sf = null;
		// message must be non-null, since ToString is called on it before it is stored.
		logEntries.Add( new LogEntry( level, type, message.ToString(), context, sf ) );
		isDirty = true;
	}
	
	public static void JumpToStackFrame( int index ) {}
	public static void JumpToContext(int index) {}
}
