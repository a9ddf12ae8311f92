/*
 * What an action shares with the library's device output: its tag, the text it sends, its
 * description and whether it plays continuously.
 */
namespace Garrolor.NotificationCenter.Config.Core.Contracts.Model.Base;

public interface IGenericOutput
{
	string TagName { get; set; }
	string Output { get; set; }
	string Description { get; set; }
	bool Continuous { get; set; }
}
