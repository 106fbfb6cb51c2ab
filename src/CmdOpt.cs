/*
 * Defines the command-line options that Program.Main fills through
 * CommandLine.Parser.Default.ParseArguments. Only the vendor option is required. The filled object
 * is handed to the chosen partner, which reads Source, token, Destination, Callback and noupdate
 * from it, while GetUsage builds the text Main prints for help or for a failed parse.
 */
using CommandLine;
using CommandLine.Text;
namespace GeniePlugin
{
    public class CmdOpt
    {
        [Option('h', "help", DefaultValue = false, HelpText = "Show options.")]
        public bool help { get; set; }

        [Option('v', "vendor", Required = true, HelpText = "vendor string.")]
        public string Vendor { get; set; }

        [Option('n', "noupdate", DefaultValue = false, HelpText = "Skip any updates.")]
        public bool noupdate { get; set; }

        [Option('s', "source", Required = false, HelpText = "report source")]
        public string Source { get; set; }

        [Option('c', "callback", Required = false, HelpText = "command to be executed after the genie completes")]
        public string Callback { get; set; }

        [Option('d', "destination", Required = false, HelpText = "custom path for the completed export")]
        public string Destination { get; set; }

        [Option('t', "token", Required = false, HelpText = "access token")]
        public string token { get; set; }

        /// <summary>
        /// The parser stores its error state here, and DefaultParsingErrorsHandler reads it when
        /// GetUsage builds the help text.
        /// </summary>
        [ParserState]
        public IParserState LastParserState { get; set; }

        [HelpOption]
        public string GetUsage()
        {
            return HelpText.AutoBuild(this,
              (current) => HelpText.DefaultParsingErrorsHandler(this, current));
        }
    
    }
}
