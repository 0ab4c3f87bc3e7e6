-- The start: the game's scripts, the chat table for Yaya, Yaya and the Escape check.
require "EventManager"
require "Util"
require "Chat"
require "GroupManager"
require "offlineManager"

Yaya.lua = Chat
Yaya.Start()
CheckEsc.Begin()
