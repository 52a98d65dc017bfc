// Stand-in for the SimpleJSON library: the game imports its namespace but uses none of its types.
namespace SimpleJSON {
}
