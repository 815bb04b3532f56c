using System;

/// <summary>
/// Marks a story event of a story segment; two markers are equal when both ids match.
/// </summary>
[Serializable]
public class StoryMarker
{
    public int segmentId;
    public string eventId;

    public StoryMarker()
    {
    }

    public StoryMarker(int segmentId, string eventId)
    {
        this.segmentId = segmentId;
        this.eventId = eventId;
    }

    public override bool Equals(object obj)
    {
        StoryMarker other = obj as StoryMarker;
        return other != null && other.segmentId == segmentId && other.eventId == eventId;
    }

    public override int GetHashCode()
    {
        return segmentId.GetHashCode() ^ (eventId == null ? 0 : eventId.GetHashCode());
    }
}
