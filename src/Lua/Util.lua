-- Small helpers the C# side calls.
Util = {}

local savedVolume

-- Mutes the game's audio (AudioListener.volume 0) and restores the volume it had before.
function Util.SetAudioEnabled(enabled)
    if enabled then
        if savedVolume then
            UnityEngine.AudioListener.volume = savedVolume
            savedVolume = nil
        end
    elseif not savedVolume then
        savedVolume = UnityEngine.AudioListener.volume
        UnityEngine.AudioListener.volume = 0
    end
end
