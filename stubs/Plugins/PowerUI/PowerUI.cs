// Stand-in for the PowerUI HTML interface plug-in: the scripts import its namespace and use none of
// its types.
namespace PowerUI { }
