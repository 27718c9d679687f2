/*
 * Declares a directed graph node contract with indexed incoming and outgoing connection slots, a
 * validity check for each slot, connection counts and a title.
 */
namespace leaves
{
	public interface GraphNode
	{
		GraphNode[] GetInConnections();
		GraphNode[] GetOutConnections();
		void MakeInConnection(int index, GraphNode connection);
		void MakeOutConnection(int index, GraphNode connection);
		int InConnectionCount { get; }
		int OutConnectionCount { get; }
		bool IsValidInConnection(int index, GraphNode connection);
		bool IsValidOutConnection(int index, GraphNode connection);
		string Title { get; }
	}
}
